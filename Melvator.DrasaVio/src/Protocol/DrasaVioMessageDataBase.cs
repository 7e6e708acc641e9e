/*
 * Gives payloads a virtual, typed member-wise Clone that ICloneable also reaches; if T is a type
 * the instance cannot be cast to, Clone throws.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;

    public abstract class DrasaVioMessageDataBase<T> : IDrasaVioMessageData, ICloneable
    {
        public abstract void Accept(IMessageVisitor visitor);

        public virtual T Clone()
        {
            return (T)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
