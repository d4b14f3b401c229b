/*
 * Like SearchSuggestion, but Result is a public field of Suggestion items that each carry an
 * integer Id, and the wrapper has an Id of its own.
 */
using System;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class SuggestionsResponse
    {
        public List<Suggestion> Result;

        public int Id { get; set; }

    }

    public class Suggestion
    {
        public int Id { get; set; }
        public List<String> suggestions { get; set; }
    }
}
