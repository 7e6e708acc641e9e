using System.Text;

namespace Melvator.DrasaVio.DataStore 
{
	/// <summary>
	/// Basically a POJO for storing a username and password hash.
	/// </summary>
	public class DrasaVioHash : System.ICloneable 
	{
		private string username;
		private string domain;
		private string hash;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DrasaVioHash()
        {}

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		public string PasswordHash
        {
            get { return hash; }
            set { hash = value; }
        }

        /// <summary>
        /// Returns a string representation of the DrasaVioHash object
        /// </summary>
        /// <returns>A human readable string representation of the object</returns>
        public override string ToString()
        {
            return new StringBuilder("DrasaVioHash [")
                .Append("Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; Hash=").Append(hash)
                .Append("]")
                .ToString();
        }

		/// <summary>
		/// A memberwise copy is enough because every field is an immutable string.
		/// </summary>
		public virtual DrasaVioHash Clone()
		{
			return (DrasaVioHash)this.MemberwiseClone();
		}

	    object System.ICloneable.Clone()
	    {
		    return Clone();
	    }
    }
}
