/*
 * A disposable object contract that also requires a parameterless Reset method.
 */
using System;

public interface IPooledObjSupporter : IDisposable
{
    void Reset();
}
