// Stand-in for UnityEngine.Rendering: only the namespace and the shadow mode enum.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
