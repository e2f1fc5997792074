/*
 * BulletML-driven shield object that sets _canMove again each time it is enabled.
 */
using UnityEngine;
using Pixelnest.BulletML;

public class PlayerBulletMLShieldControl : RigidbodyBulletScript {

    #region SIMPLE_METHODS

    protected virtual void OnEnable()
    {
        _canMove = true;
    }
#endregion

}
