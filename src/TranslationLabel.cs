/*
 * Sets the attached text mesh to the translation of Parameter every time the object is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class TranslationLabel : MonoBehaviour
{
    public string Parameter;

    private void OnEnable()
    {
        this.GetComponent<tk2dTextMesh>().text = TranslationManager.Instance.GetTranslation(this.Parameter);
    }
}
