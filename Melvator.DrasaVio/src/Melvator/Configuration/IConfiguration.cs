/*
 * A named configuration node. It looks up string or binary values by name, lists its value names,
 * reaches child nodes by name or as a list, and is disposable.
 */
using System;
using System.Collections.Generic;

namespace Melvator.Configuration
{
    public interface IConfigurable
    {
        void Configure(IConfiguration config);
    };

    public interface IConfiguration : IDisposable
    {
        string Name { get; }

        string this[string name] { get; }

        ICollection<string> ValueNames { get; }

        string GetString(string name);

        byte[] GetBinary(string name);

        IConfiguration GetChild(string name);

        IList<IConfiguration> Children { get; }

    }
}
