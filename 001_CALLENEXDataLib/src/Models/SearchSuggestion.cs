/*
 * Holds Result entries, each carrying a list of suggestion strings.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class SearchSuggestion
    {
        public List<ResultSugession> Result { get; set; }
    }
    public class ResultSugession
    {
        public List<string> suggestions { get; set; }
    }
}
