/*
 * Geometry and unit-formatting helpers for a ring of segments. Angles arrive in degrees and pass
 * through DegreeToRadian before any trig call, and lengths keep whatever unit the caller supplies.
 * Every method except RowVolume works only on its arguments; RowVolume reads the shared row list
 * and default thickness on ixrano.Common.g.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ixrano
{
    public class Formulas
    {

        /// <summary>
        /// With mm set, the value is multiplied by 25.4 and rounded to one decimal whatever digits
        /// says; otherwise it is rounded to digits places and given an inch mark, so 1.5 with mm
        /// gives 38.1mm.
        /// </summary>
        public string GetINorMm(double input, bool mm, int digits)
        {
            string Suffix;

            if (mm)
            {
                input = Math.Round(input * 25.4, 1);
                Suffix = "mm";
            }
            else
            {
                input = Math.Round(input, digits);
                Suffix = "\"";
            }

            // Invariant culture keeps the decimal separator a period whatever the machine's
            // locale.
            return input.ToString(System.Globalization.CultureInfo.InvariantCulture) + Suffix;
        }

        public string GetINorMmWithoutExt(double input, bool mm, int digits)

        {
            if (mm)
            {
                input = Math.Round(input * 25.4, 1);
            }
            else
            {
                input = Math.Round(input, digits);
            }

            // Unlike GetINorMm, this formats with the current culture, so the decimal separator
            // follows the user's locale.
            return input.ToString();
        }

        /// <summary>
        /// Treats the row as a cone frustum, π·h/3·(r1²+r1·r2+r2²), where each edge radius is the
        /// larger of this row's and its neighbour's inside radius; h=1, r1=2, r2=3 gives 19π/3 ≈
        /// 19.9. rowNum+1 must be a valid index.
        /// </summary>
        public double RowVolume(int rowNum)
        {
            List<Row> rows = ixrano.Common.g.Rows;
            // A thickness of zero means the row has none of its own, so the global default is
            // used.
            double thickness = rows[rowNum].Thickness == 0 ? ixrano.Common.g.DefThickness : rows[rowNum].Thickness;

            double rad1, rad2;
            if (rowNum == 1)
                rad1 = rows[rowNum].InsideRadius;
            else
                rad1 = Math.Max(rows[rowNum].InsideRadius, rows[rowNum - 1].InsideRadius);

            rad2 = Math.Max(rows[rowNum].InsideRadius, rows[rowNum + 1].InsideRadius);

            return Math.PI * thickness / 3 * (rad1 * rad1 + rad1 * rad2 + rad2 * rad2);
        }

        public double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180;
        }

        public double RadianToDegree(double angle)
        {
            return angle * (180 / Math.PI);
        }

        public double GetClosedSegmentAngle(double segments)
        {
            // Half the angle each segment spans: 12 segments give 360/12/2 = 15 degrees.
            return 360.0 / segments / 2;
        }

        public double SegEdgeLengthLong(double radius, double angle)
        {
            return radius * Math.Tan(DegreeToRadian(angle)) * 2;
        }

        public double SpacerWidth(double theWidth, double angle)
        {
            return theWidth / (Math.Sin(DegreeToRadian(90 - angle)));
        }
        public double SegEdgeLengthShort(double radius, double angle)
        {
            return radius * Math.Sin(DegreeToRadian(angle)) * 2;
        }

        public double ShortArcHeight(double radius, double angle)
        {
            return radius * (1 - Math.Cos(DegreeToRadian(angle * 2) / 2));
        }

        public double BdLengthEconomy(double selOD, double selID, int segments, double sawkerf, double angle)
        {
            return ((selOD + selID) * segments / 2) + (sawkerf / Math.Cos(DegreeToRadian(angle))) * (segments - 1);
        }
        public double BdLengthGrainMatch(double selOD, double selID, int segments, double sawkerf, double angle)
        {
            return (selOD * segments) + (sawkerf / Math.Cos(DegreeToRadian(angle))) * (segments - 1);
        }

        public double GetOpenSegmentAngle(double gapdegrees, double segments)
        {
            // The gaps are taken out of the full circle before sharing it out: 12 segments with
            // 2-degree gaps give (360-24)/12/2 = 14.
            return ((360.0 - gapdegrees * segments) / segments) / 2;
        }

        public double GetBoardWidth(double outsidediameter, double insidediameter, double angle)
        {
            return (outsidediameter - insidediameter * (Math.Cos(DegreeToRadian(angle)))) / 2;
        }

        public double SpacerTilted(double spacer, double angle)
        {
            return spacer / (Math.Cos(DegreeToRadian(angle)));
        }



    }
}
