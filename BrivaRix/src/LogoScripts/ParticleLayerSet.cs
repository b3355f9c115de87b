namespace LogoScripts
{
    /// <summary>
    /// The logo effects' layer setter: the same work as the play view's.
    /// </summary>
    public class ParticleLayerSet : BrivaRix.HiBase.Common.ParticleLayerSet
    {
    }
}
