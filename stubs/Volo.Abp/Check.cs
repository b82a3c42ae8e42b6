// Stand-in for ABP's Volo.Abp.Check.
using System;

namespace Volo.Abp;

public static class Check
{
    public static T NotNull<T>(T value, string parameterName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(parameterName);
        }

        return value;
    }
}
