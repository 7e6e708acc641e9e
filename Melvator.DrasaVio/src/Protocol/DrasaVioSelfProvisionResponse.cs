/*
 * Wraps a provisioning result as the reply to a self-provision request, with protobuf-net field 1
 * holding the whole DrasaVioProvisionResponse.
 */
using ProtoBuf;
using System;
using System.Text;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioSelfProvisionResponse : DrasaVioMessageDataBase<DrasaVioSelfProvisionResponse>
    {
        private DrasaVioProvisionResponse provisionResponse;

        [ProtoMember(1)]
        public DrasaVioProvisionResponse ProvisionResponse
        {
            get { return provisionResponse; }
            set { this.provisionResponse = value; }
        }
        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSelfProvisionResponse(this);
        }

        /// <summary>
        /// Nothing is reassigned after the base copy, so the wrapped provisionResponse gets no
        /// separate copy here.
        /// </summary>
        public override DrasaVioSelfProvisionResponse Clone()
        {
            return base.Clone();
        }
		public override string ToString()
		{
            StringBuilder sb = new StringBuilder();
            // String.Format writes a null provisionResponse as empty text instead of throwing.
            sb.Append(this.GetType().Name).Append(" [").
                Append("ProvisionResponse=").Append(String.Format("{0}", provisionResponse)).
                Append("]");
			return sb.ToString();
		}
    }
}
