using System;
using System.Collections.Generic;
using System.Text;
using Melvator.Util;
using log4net;
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol {
  /// <summary>
  /// ListTokens Request Message
  /// </summary>
  [ProtoContract]
  public class DrasaVioListTokensRequest : DrasaVioMessageDataBase<DrasaVioListTokensRequest> {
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
    /// A null list and an empty list look the same on the wire, since protobuf-net writes no
    /// elements for either. A receiver may therefore see null where the sender had an empty list.
    /// </summary>
    private List<DrasaVioTokenType> restrictToTokenTypes;

    [ProtoMember(3, IsRequired=false)]
    public List<DrasaVioTokenType> RestrictToTokenTypes { 
      get { return restrictToTokenTypes; } 
      set { restrictToTokenTypes = value; } 
    }

    #region ICloneable Members
    /// <summary>
    /// The base clone copies fields shallowly. The list is copied again here so that changes to the
    /// clone's list do not reach this instance.
    /// </summary>
    public override DrasaVioListTokensRequest Clone()
    {
      DrasaVioListTokensRequest toReturn = base.Clone();

      //make complex properties deep copies
      toReturn.restrictToTokenTypes = this.restrictToTokenTypes == null ? null : new List<DrasaVioTokenType>(this.restrictToTokenTypes);

      return toReturn;
    }
    #endregion

    public override string ToString()
    {
      StringBuilder toStringBuilder = new StringBuilder();
      toStringBuilder.Append(this.GetType().Name)
        .Append("[ domain=").Append(this.domain)
        .Append("; username=").Append(this.username);
      // A null list omits the whole section. Each type is followed by ", ", so two entries print
      // as "(A, B, )".
      if (restrictToTokenTypes != null)
      {
        toStringBuilder.Append("; restrict to token types(");
        foreach (DrasaVioTokenType t in restrictToTokenTypes)
        {
          toStringBuilder.Append(t).Append(", ");
        }
        toStringBuilder.Append(")");
      }
      toStringBuilder.Append("]");
      return toStringBuilder.ToString();
    }

  }

  /// <summary>
  /// ListTokens Response Message
  /// </summary>
  [ProtoContract]
  public class DrasaVioListTokensResponse : DrasaVioMessageDataBase<DrasaVioListTokensResponse> {
    /// <summary>
    /// This member does not set IsRequired, so it defaults to optional, like the others in this
    /// class.
    /// </summary>
    private DrasaVioListTokensStatus status;

    [ProtoMember(1)]
    public DrasaVioListTokensStatus Status { get { return status; } set { status = value; } }

    private List<DrasaVioToken> tokens;

    [ProtoMember(2, IsRequired=false)]
    public List<DrasaVioToken> Tokens { get { return tokens; } set { tokens = value; } }

    #region ICloneable Members
    public override DrasaVioListTokensResponse Clone()
    {
      DrasaVioListTokensResponse toReturn = base.Clone();

      // Tokens are copied element by element, so a clone does not share token objects with this
      // response.
      toReturn.tokens = CloneUtil.SafeClone(tokens);

      return toReturn;
    }
    #endregion

    public override string ToString()
    {
      StringBuilder toStringBuilder = new StringBuilder();
      toStringBuilder.Append(this.GetType().Name)
        .Append(" [status=").Append(this.status);
      // The tokens are appended back to back with no separator. Each token's own ToString supplies
      // its brackets.
      if (tokens != null)
      {
        foreach (var tmpToken in tokens)
        {
          toStringBuilder.Append(tmpToken.ToString());
        }
      }
      toStringBuilder.Append("]");
      return toStringBuilder.ToString();
    }

  }
}
