/*
 * Waits half a second after the object is enabled, then asks GameViewController to restore
 * purchases and reports the outcome through the action fields. The owner must assign those fields
 * beforehand, because they are called without a null check.
 */
using BrivaRix.NorteFen.View;
using UnityEngine;

/// <summary>
/// 等待界面控制
/// </summary>
public class Loading : MonoBehaviour
{
    public System.Action SuccessAction;
    public System.Action FailAction;
    public System.Action NothingAction;

    private void OnEnable()
    {
        StartCoroutine(CloseUI());
    }

    System.Collections.IEnumerator CloseUI()
    {
        yield return new WaitForSeconds(0.5f);

        // Success runs SuccessAction; NothingToRestore, ErrorPending and any other result all run
        // FailAction.
        GameViewController.Instance.Restore((restoreResult, restoreData) => {
            switch (restoreResult)
            {
                case HiStudioGames.IAP.RestoreResult.Success:
                    SuccessAction();
                    break;

                case HiStudioGames.IAP.RestoreResult.NothingToRestore:
                    FailAction();
                    break;

                case HiStudioGames.IAP.RestoreResult.ErrorPending:
                    FailAction();
                    break;
                default:
                    FailAction();
                    break;
            }

        }
        );
    }
}
