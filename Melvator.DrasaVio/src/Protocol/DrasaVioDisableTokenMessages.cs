using System.Text;
using Melvator.Util;
using log4net;
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol {
  /// <summary>
  /// DisableToken Request Message
  /// </summary>
  [ProtoContract]
  public class DrasaVioDisableTokenRequest : DrasaVioMessageDataBase<DrasaVioDisableTokenRequest> {
    private string domain;

    [ProtoMember(1, IsRequired=false)]
    public string Domain { 
      get { return domain; } 
      set { domain = value; } 
    }

    private string username;

    [ProtoMember(2, IsRequired=false)]
    public string Username { get { return username; } set { username = value; } }

    /// <summary>
    /// The ID names the token to disable. It matches DrasaVioToken.ID as returned by a token
    /// listing.
    /// </summary>
    private string id;

    [ProtoMember(3, IsRequired=false)]
    public string ID { get { return id; } set { id = value; } }

    public override string ToString()
    {
      StringBuilder toStringBuilder = new StringBuilder();
      toStringBuilder.Append(this.GetType().Name)
        .Append("[ domain=").Append(this.domain)
        .Append("; username=").Append(this.username)
        .Append("; id=").Append(this.id)
        .Append("]");
      return toStringBuilder.ToString();
    }

  }

  /// <summary>
  /// DisableToken Response Message
  /// </summary>
  [ProtoContract]
  public class DrasaVioDisableTokenResponse : DrasaVioMessageDataBase<DrasaVioDisableTokenResponse> {
    /// <summary>
    /// The status is an enum with no initializer. It starts at that enum's zero value and, if
    /// absent from the stream, reads back as that same value.
    /// </summary>
    private DrasaVioDisableTokenStatus status;

    [ProtoMember(1, IsRequired=false)]
    public DrasaVioDisableTokenStatus Status { get { return status; } set { status = value; } }

    public override string ToString()
    {
      StringBuilder toStringBuilder = new StringBuilder();
      toStringBuilder.Append(this.GetType().Name)
        .Append(" [status=").Append(this.status)
        .Append("]");
      return toStringBuilder.ToString();
    }

  }
}
