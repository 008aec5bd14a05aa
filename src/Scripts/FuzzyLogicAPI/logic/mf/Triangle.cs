/*
 * Triangle-shaped membership function with corners left, top and right, stored without rounding.
 * It fuzzifies, gives area and centroid, and checks support. The proportional mark point and the
 * more-left centroid throw NotSupportedException.
 */
using System;
using FuzzyLogic.logic.mf;

namespace FuzzyLogic.logic.mf
{
    public class Triangle : MembershipFunction
    {
        private string name;
        private double left;
        private double top;
        private double right;

        public Triangle(string name, double left, double top, double right)
        {
            this.name = name;
            this.left = left;
            this.top = top;
            this.right = right;
        }

        public double GetFuzzifiedValue(double input)
        {
            // Takes the smaller of the rising and falling slopes and clamps negatives to 0. For
            // example, corners 0, 2, 4 with input 1 give min(0.5, 1.5) = 0.5.
            return Math.Max(Math.Min((input - left) / (top - left), (right - input) / (right - top)), 0);
        }

        public string GetName()
        {
            return name;
        }


        /*Other methods*/
        public double GetArea(double h)
        {
            double area = (right - left);
            return area * h / 2; //It is expected that it is always a shape one
        }

        public double GetCentroid(double h)
        {
            // Mean of the three corners, the same for every h.
            double centroide = (left + top + right) / 3;
            return centroide;
        }

        public bool IsXInside(double x)
        {
            return x >= left && x <= right;
        }

        public double GetProportionalMarkAreaPoint(double h, int divisionNumber = 100)
        {
            throw new NotSupportedException();
        }

        public double GetCentroidMoreLeft(double h)
        {
            throw new NotSupportedException();
        }
    }
}
