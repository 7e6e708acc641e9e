using System.Text;

namespace Melvator.DrasaVio.DataStore 
{
    /// <summary>
    /// A key value pair to store in the settings table of the DrasaVio database.
    /// </summary>
    public class DrasaVioSetting : System.ICloneable 
	{
        private string name;
        private string value;

        public DrasaVioSetting()
        {}

        public DrasaVioSetting(string name,string value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value;}
        }

        /// <summary>
        /// Returns a string representation of the DrasaVioSetting object.
        /// </summary>
        /// <returns>A human readable string representation of the object</returns>
        public override string ToString()
        {
            return new StringBuilder("DrasaVioSetting [")
                .Append("Name=").Append(name)
                .Append("; Value=").Append(value)
                .Append("]")
                .ToString();
        }


		public virtual DrasaVioSetting Clone()
		{
			return (DrasaVioSetting)this.MemberwiseClone();
		}

	    object System.ICloneable.Clone()
	    {
		    return Clone();
	    }
    }
}
