/*
 * Parks the please-wait panel at y 50 when Hidden and puts it at the origin otherwise.
 */
using UnityEngine;

public class PleaseWaitView : View<MainMenuViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindProperty(this, () => Model._PleaseWaitMessageWindowProperty,
            state => transform.localPosition = state == PleaseWaitMessageState.Hidden ? new Vector3(0, 50, 0) : new Vector3(0, 0, 0));
    }
}
