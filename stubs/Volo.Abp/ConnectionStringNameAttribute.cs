// Stand-in for ABP's Volo.Abp.Data.ConnectionStringNameAttribute.
using System;

namespace Volo.Abp.Data;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
public class ConnectionStringNameAttribute : Attribute
{
    public string Name { get; }

    public ConnectionStringNameAttribute(string name)
    {
        // A null name is kept here; ABP's constructor throws on null.
        Name = name;
    }
}
