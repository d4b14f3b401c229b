/*
 * Read-access result made of an integer Content_Access and a message. ReadAccessResponseWrapper
 * wraps a list of these.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class ReadAccessResponse
    {
        public int Content_Access { get; set; }

        public string Msg { get; set; }
    }

    public class ReadAccessResponseWrapper
    {
        /// <summary>
        /// Result is a public field, not a property.
        /// </summary>
        public List<ReadAccessResponse> Result; 
    }
}
