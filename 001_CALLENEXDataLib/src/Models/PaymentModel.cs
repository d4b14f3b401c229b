/*
 * Payment request data: product, price, mobile number, purchase type, transaction id, subscription
 * type and thumbnail. product_id, price, purchase_type and transID are ints, so a fractional price
 * cannot be held.
 */
namespace CALLENEX.DataLib.Models
{
    public class PaymentModel
    {
        public int product_id { get; set; }

        public string lang_product { get; set; }

        public int price { get; set; }

        public string mobile_number { get; set; }

        public int purchase_type { get; set; }

        public int transID { get; set; }

        public string subscription_type { get; set; }

        public string product_thumbnail { get; set; }
    }
}
