/*
 * JSON shapes for a login response: a Result list of entries, each with MSISDN, an MSISDN_found
 * integer and a message.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class LoginResponse
    {
        public string MSISDN { get; set; }
        public int MSISDN_found { get; set; }
        public string msg { get; set; }
    }

    public class LoginResponseObject
    {
        public List<LoginResponse> Result { get; set; }
    }
}
