/*
 * Holds plain public settings for the play view: shuffle and hint costs, banner site and length,
 * two tip switches, and several title and content strings, with no behaviour of its own.
 */
namespace BrivaRix.CallaVik.View.Data
{
    public class BoundUIData
    {
        public int ShuffleCost;
        public int HintCost;
        public BannerUISite BannerSite;
        public float BannerLength; 
        public bool OpenWrongTip; 
        public bool OpenColorTip; 
        public string WrongTipContent;
        public string UnuseTitle;
        public string UnuseContent;
        public string WrongSiteTitle;
        public string WrongSiteContent;
        public string CurrectTitle;
        public string CurrectContent;
    }
}
