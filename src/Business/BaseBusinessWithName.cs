/*
 * Adds Name over protected _name; the property is virtual so subclasses may override it.
 */
namespace MobileWallet.Business
{
    public abstract class BaseBusinessWithName : BaseBusiness
    {
        protected string _name;
        public virtual string Name
        {
            get { return _name; }
            set
            { _name = value; }
        }
    }
}
