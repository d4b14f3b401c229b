/*
 * Wraps a list of ResponseFormatModel items in the public field Result.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class ResponseModel
    {
        public List<ResponseFormatModel> Result;
    }
}
