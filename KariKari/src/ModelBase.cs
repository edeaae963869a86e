/*
 * Shared base that stores the common user-data wrapper for every model; Initialize and Dispose are
 * empty hooks for subclasses.
 */
using UnityEngine;

public class ModelBase
{
    protected UserDataRapper data;

    public ModelBase(UserDataRapper _data)
    {
        data = _data;
    }

    public virtual void Initialize()
    {
    }

    public virtual void Dispose()
    {
    }
}
