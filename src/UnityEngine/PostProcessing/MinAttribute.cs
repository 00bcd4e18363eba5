/*
 * Inspector attribute carrying a lower bound that is fixed in the constructor, for a property
 * drawer to use.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
