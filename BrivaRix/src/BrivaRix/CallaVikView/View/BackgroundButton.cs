using UnityEngine;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Marks the chapter's background effect placed behind the play view.
    /// </summary>
    public class BackgroundButton : MonoBehaviour
    {
    }
}
