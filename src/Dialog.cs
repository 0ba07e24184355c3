/*
 * Shared helper for dialogs. Awake finds the DialogCamera and masks out only the Dialog layer.
 * TouchDown casts a 2D ray 10 units upward from the touched world point, and Open/CloseDialog
 * toggle the object and GameManager's isDialogShow.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{
    private LayerMask layerMask;

    public Camera DialogCamera { get; set; }

    void Awake()
    {
        layerMask = ~(1 << LayerMask.NameToLayer("Dialog"));
        DialogCamera = GameObject.Find("DialogCamera").camera;
    }

    public RaycastHit2D TouchDown(Vector3 touchPt)
    {
        Vector2 touchPos = DialogCamera.ScreenToWorldPoint(touchPt);
        return Physics2D.Raycast(touchPos, Vector2.up, 10f, layerMask);
    }

    public void CloseDialog(GameObject dialogObj)
    {
        SingleTon<GameManager>.Instance.isDialogShow = false;
        dialogObj.SetActive(false);
    }

    public void OpenDialog(GameObject dialogObj)
    {
        SingleTon<GameManager>.Instance.isDialogShow = true;
        dialogObj.SetActive(true);
    }
}
