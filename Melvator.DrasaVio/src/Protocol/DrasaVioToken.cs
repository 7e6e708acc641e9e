using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol
{
  /// <summary>
  /// This describes one token as returned in a token listing. All fields are optional on the wire,
  /// so a decoded token can have null strings and Enabled false.
  /// </summary>
  [ProtoContract]
  public class DrasaVioToken : ICloneable
  {
    private string id;

    [ProtoMember(1, IsRequired = false)]
    public string ID { get { return id; } set { id = value; } }

    private string description;

    [ProtoMember(2, IsRequired = false)]
    public string Description { get { return description; } set { description = value; } }

    private DrasaVioTokenType tokenType;

    [ProtoMember(3, IsRequired = false)]
    public DrasaVioTokenType TokenType { 
      get { return tokenType; } 
      set { tokenType = value; } 
    }



    /// <summary>
    /// LastModified and LastUsed are carried as strings. This type does not parse them or check
    /// their format.
    /// </summary>
    private string lastModified;

    [ProtoMember(4, IsRequired = false)]
    public string LastModified { 
      get { return lastModified; } 
      set { lastModified = value; } 
    }




    private string lastUsed;

    [ProtoMember(5, IsRequired = false)]
    public string LastUsed { 
      get { return lastUsed; } 
      set { lastUsed = value; } 
    }



    private bool enabled;

    [ProtoMember(6, IsRequired = false)]
    public bool Enabled { 
      get { return enabled; } 
      set { enabled = value; } 
    }

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }


    /// <summary>
    /// MemberwiseClone is enough here because every field is either a string, an enum-typed value
    /// or a bool. If a mutable reference field is added later, this becomes a shared-state copy.
    /// </summary>
    public DrasaVioToken Clone()
    {
      return (DrasaVioToken)this.MemberwiseClone();
    }
    #endregion

    /// <summary>
    /// The output has this shape: DrasaVioToken[ id=..; description=..; tokenType=..;
    /// lastModified=..; lastUsed=..; enabled=True]. A null string is appended as nothing.
    /// </summary>
    public override string ToString()
    {
      StringBuilder toStringBuilder = new StringBuilder();
      toStringBuilder.Append(this.GetType().Name)
        .Append("[ id=").Append(this.id)
        .Append("; description=").Append(this.description)
        .Append("; tokenType=").Append(this.tokenType)
        .Append("; lastModified=").Append(this.lastModified)
        .Append("; lastUsed=").Append(this.lastUsed)
        .Append("; enabled=").Append(this.enabled)
        .Append("]");

      return toStringBuilder.ToString();
    }
  }
}
