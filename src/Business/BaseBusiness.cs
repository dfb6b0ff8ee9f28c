/*
 * Derived business objects keep their integer Id in protected _id.
 */
namespace MobileWallet.Business
{
    public abstract class BaseBusiness
    {
        protected int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
