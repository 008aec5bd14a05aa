/*
 * A trapezoid membership function whose centroid at full height (h of 1 or more) is pinned to
 * leftTop; lower heights use the Trapezoid calculation.
 */
using FuzzyLogic.logic.mf;

namespace TestFuzzyLogic.logic.mf
{
    public class OriginMF : Trapezoid
    {
        public OriginMF(string name, double left, double leftTop, double rightTop, double right)
            : base(name, left, leftTop, rightTop, right)
        {
        }

        public override double GetCentroid(double h)
        {
            if (h >= 1)
                return leftTop;
            return base.GetCentroid(h);
        }
    }
}
