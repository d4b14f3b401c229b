/*
 * Payment response holding a numeric error code, its description and the transaction id as a
 * string.
 */
namespace CALLENEX.DataLib.Models
{
    public class PaymentResponseModel
    {
        public int error_code { get; set; }

        public string errorDesc { get; set; }

        public string transId { get; set; }

    }
}
