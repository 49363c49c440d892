using UnityEngine;

/// <summary>
/// Sits on a unit's model and names the unit that owns it (Unit.ModelTrans sets it).
/// </summary>
public class UnitMonoBehaviour : MonoBehaviour
{
    public int OwnerUID;
}
