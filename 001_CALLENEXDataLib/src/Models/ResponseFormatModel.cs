/*
 * Common response item: error and code ints, plus mobile number, message, user id, token, user
 * name, selected language and a download's extension, URL and size.
 */
namespace CALLENEX.DataLib.Models
{
    public class ResponseFormatModel
    {
        /// <summary>
        /// error and code are separate ints, and both default to 0 when never set.
        /// </summary>
        public int error { get; set; }

        public int code { get; set; }

        public string mobile_number { get; set; }

        public string msg { get; set; }

        public string user_id { get; set; }
        public string token { get; set; }

        public string user_name { get; set; }

        public string userSelectedlanguage { get; set; }

        public string extension { get; set; }

        public string file_url { get; set; }

        public string filesize { get; set; }
    }
}
