/*
 * Trapezoid-shaped membership function given by four corner x values: it rises from left to
 * leftTop, stays flat at 1 until rightTop, then falls to right. The constructor rounds the corners
 * to three decimals and classifies the shape once. GetFuzzifiedValue branches on that label, so
 * vertical sides never divide by zero. Area, centroid and the proportional mark point all measure
 * the shape scaled by a height h.
 */
using System;
using FuzzyLogic.logic.mf;

namespace FuzzyLogic.logic.mf
{
    public class Trapezoid : MembershipFunction
    {
        private string name;
        protected double left;
        protected double leftTop;
        protected double rightTop;
        protected double right;
        private int roundDecimal = 3;
        private string trapezoidType = string.Empty;

        /*Constructors*/
        public Trapezoid(string name, double left, double leftTop, double rightTop, double right)
        {
            this.name = name;
            this.left = Math.Round(left, roundDecimal);
            this.leftTop = Math.Round(leftTop, roundDecimal);
            this.rightTop = Math.Round(rightTop, roundDecimal);
            this.right = Math.Round(right, roundDecimal);
            // Classification compares rounded values, so corners that differ only past the third
            // decimal count as a vertical side.
            this.trapezoidType = CalculateTrapezoidType();
        }

        private string CalculateTrapezoidType()
        {
            string type;
            if (left == leftTop)
            {
                if (rightTop == right)
                {
                    type = "rectangular";
                }
                else
                {
                    type = "NoLeftTrapezoid";
                }
            }
            else
            {
                if (rightTop == right)
                {
                    type = "NoRightTrapezoid";
                }
                else
                {
                    type = "normal";
                }
            }

            return type;
        }

        /*Take as input a value x and Computes de value in the Trapezoid function*/
        public double GetFuzzifiedValue(double input)
        {
            if (trapezoidType.Equals("normal"))
            {
                //input <= left || input >= right modify for set min value of the MF as 0
                if (input <= left)
                    return 0;
                // With corners 0, 2, 4, 6, input 1 gives (1 - 0) / 2 = 0.5 and input 5 gives (6 -
                // 5) / 2 = 0.5.
                if (input < leftTop)
                    return ((input - left) / (leftTop - left));
                if (input <= rightTop)
                    return 1;
                if (input < right)
                    return ((right - input) / (right - rightTop));
                return 0;
            }
            else if (trapezoidType.Equals("NoLeftTrapezoid"))
            {
                // With no left slope, an input exactly at leftTop already returns 1.
                if (input < leftTop)
                    return 0;
                if (input <= rightTop)
                    return 1;
                if (input < right)
                    return ((right - input) / (right - rightTop));

                return 0;
            }
            else if (trapezoidType.Equals("NoRightTrapezoid"))
            {
                if (input <= left)
                    return 0;
                if (input < leftTop && left != leftTop)
                {
                    return (input - left) / (leftTop - left);
                }

                // The flat top runs through right inclusive; only inputs beyond it return 0.
                if (input <= right)
                    return 1;
                return 0;
            }
            else //Trapezoid rectangular
            {
                if (input < left || input > right)
                    return 0;
                return 1;
            }
        }

        public string GetName()
        {
            return name;
        }


        /*Other methods*/
        public double GetArea(double h)
        {
            // Scales the full trapezoid area linearly by h: corners 0, 2, 4, 6 with h 0.5 give (6
            // + 2) * 0.5 / 2 = 2.
            double botWidth = right - left;
            double topWidth = rightTop - leftTop;
            double area = (botWidth + topWidth) * h / 2;
            return area;
        }

        public virtual double GetCentroid(double h)
        {
            //It uses a triangle divition in order to calculate the centroid
            double centroideT1 = (left + 2 * leftTop) / 3;
            // Computes the centroids of the left triangle, middle rectangle and right triangle.
            // Every area carries the same factor h, so h cancels, and only h = 0 changes the
            // result, to 0. Corners 0, 2, 4, 6 give areas 1, 2, 1 times h and (4/3 + 6 + 14/3) / 4
            // = 3.
            double centroideT2 = (leftTop + rightTop) / 2;
            double centroideT3 = (2 * rightTop + right) / 3;

            double areatT1 = h * (leftTop - left) / 2;
            double areatT2 = h * (rightTop - leftTop);
            double areatT3 = h * (right - rightTop) / 2;

            if (areatT1 + areatT2 + areatT3 == 0)
            {
                return 0;
            }

            double centroide = (centroideT1 * areatT1 + centroideT2 * areatT2 + centroideT3 * areatT3) /
                               (areatT1 + areatT2 + areatT3);
            return centroide;
        }

        public double GetCentroidMoreLeft(double h)
        {
            // Calls the virtual GetCentroid, so a subclass override is used for h below 1.
            if (h >= 1)
                return rightTop;
            return GetCentroid(h);
        }

        public double GetProportionalMarkAreaPoint(double h, int divisionNumber = 5)
        {
            if (h <= 0)
                return 0;
            //firstly it needs to get the total area. 
            double areatT2 = h * (leftTop - left) / 2;
            double areatT3 = h * (rightTop - leftTop);
            double areatT4 = h * (right - rightTop) / 2;
            double totalArea = areatT2 + areatT3 + areatT4;
            // The target is h times the h-scaled area; the walk stops once the clipped sum reaches
            // it.
            double accumulateArea_h = h * totalArea;

            //the triangle divition. 
            double proyectedPoint = left;
            double sumArea = 0;
            double area_h;
            double yMark;
            double separation = (right - left) / divisionNumber;
            int i = 0;
            // The walk also stops at right, which is returned when the target is never reached.
            while (sumArea < accumulateArea_h && proyectedPoint < right)
            {
                // Steps from left in increments of (right - left) / divisionNumber, with left
                // itself as the first sample. For example, corners 0, 2, 4, 6 with h 0.5 and five
                // divisions give target 1 and sums 0, 0.6, 1.2, so 2.4 is returned.
                proyectedPoint = left + separation * i++;
                yMark = GetFuzzifiedValue(proyectedPoint);
                area_h = Math.Min(yMark, h);
                sumArea += area_h * separation;
            }

            return proyectedPoint;
        }

        public bool IsXInside(double x)
        {
            return x >= left && x <= right;
        }
    }
}
