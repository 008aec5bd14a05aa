using System;

namespace enumerations
{
    public static class AxisUtility
    {
        /// <summary>
        /// Returns the lowercase letter for x, y or z and throws for any other Axis value.
        /// </summary>
        public static string ConvertToString(Axis axis)
        {
            if(axis == Axis.x)
            {
                return "x";
            }
            if (axis == Axis.y)
            {
                return "y";
            }
            if (axis == Axis.z)
            {
                return "z";
            }
            throw new Exception("The axis does not exist!");
        }
    }
}
