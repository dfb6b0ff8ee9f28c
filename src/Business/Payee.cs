/*
 * Named payee; the name-only constructor leaves Id at 0, which Payees.Add later sets.
 */
namespace MobileWallet.Business
{
    public class Payee : BaseBusinessWithName
    {
        public Payee(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public Payee(string name)
        {
            _name = name;
        }
    }
}
