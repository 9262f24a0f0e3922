/*
 * A plain value type for one purchased item: its name, unit price, quantity, revenue and five
 * free-form attribute strings.
 */
namespace MATSDK
{
    internal struct MATItemIOS
    {
        public string name;
        public double unitPrice;
        public int quantity;
        public double revenue;
        public string attribute1;
        public string attribute2;
        public string attribute3;
        public string attribute4;
        public string attribute5;
    }
}
