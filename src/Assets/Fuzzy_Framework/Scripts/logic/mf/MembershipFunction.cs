namespace FuzzyLogic.logic.mf
{
    public interface MembershipFunction
    {
        double GetFuzzifiedValue(double input);
        string GetName();
        double GetArea(double h);
        double GetCentroid(double h);
        double GetProportionalMarkAreaPoint(double h, int divisionNumber = 100);

        double GetCentroidMoreLeft(double h); //takes in account when the line that cuts the function gets a centroid more left

        bool IsXInside(double x);

    }
}
