/*
 * Passes the play controller that the rewarded-video tip dialog reads and drives.
 */
using BrivaRix.CallaVik.WordBound;

public class RVTipUIData:IUIData
{
    public IWordBound2UIController PlayCtrl;
}
