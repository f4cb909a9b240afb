using Ab3d.Meshes;
using ixrano.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ixrano
{
    /// <summary>
    /// Turns the wall profile into the rings of g.Rows. Callers run Sections2ControlPoints,
    /// CreateRows and GetDiameters in that order; everything is read from and written to g, and
    /// all lengths are inches.
    /// </summary>
    public class BowlEngine
    {
        /// <summary>
        /// Sets g.MaxRadius, the height of that widest point (g.OffsetAtMaxRadius) and the top of
        /// the profile (g.ProfileHeight). The first of several equally wide points wins, and an
        /// empty profile gives zeros.
        /// </summary>
        public void Sections2ControlPoints()
        {
            g.MaxRadius = 0;
            g.OffsetAtMaxRadius = 0;
            g.ProfileHeight = 0;
            foreach (LatheSection point in g.ProfilePoints)
            {
                if (Radius(point) > g.MaxRadius)
                {
                    g.MaxRadius = Radius(point);
                    g.OffsetAtMaxRadius = Height(point);
                }
                g.ProfileHeight = Math.Max(g.ProfileHeight, Height(point));
            }
        }

        /// <summary>
        /// Creates g.FeatureRows when it is null and rebuilds g.Rows bottom first. Regular rows are
        /// rowDefault with every value 0, so they take the design defaults when drawn. The feature
        /// block takes the whole number of regular rows below it that centres it nearest to
        /// g.OffsetAtMaxRadius + g.MoveUpDown; the rows above it go on until the stack reaches
        /// g.ProfileHeight, so the last row may stand above the profile. Both heights are read as
        /// Sections2ControlPoints last set them. An empty profile gives no rows.
        /// </summary>
        public void CreateRows()
        {
            if (g.FeatureRows == null)
            {
                g.FeatureRows = CreateFeatureRows();
            }
            g.Rows = new List<Row>();
            if (g.ProfilePoints.Count == 0)
            {
                return;
            }
            g.BaseRows[0].Thickness = g.BaseThickness;
            if (g.bowlType == g.BowlType.featurering)
            {
                AddRows(g.BaseRows.Take(2));
                AddRegularRows(g.OffsetAtMaxRadius + g.MoveUpDown - StackHeight(g.FeatureRows) / 2, true);
                AddRows(g.FeatureRows);
                AddRegularRows(g.ProfileHeight - StackHeight(g.TopRows), false);
                AddRows(g.TopRows);
            }
            else
            {
                AddRows(g.BaseRows.Take(1));
                AddRegularRows(g.ProfileHeight, false);
            }
        }

        /// <summary>
        /// Sets each row's OutsideRadius to the largest radius of the outside wall over the row's
        /// height range, and its InsideRadius to the smallest one less g.WallWidth, not below 0,
        /// or 0 for a disk.
        /// </summary>
        public void GetDiameters()
        {
            double bottom = 0;
            foreach (Row row in g.Rows)
            {
                double top = bottom + Thickness(row);
                List<double> radii = WallRadii(bottom, top);
                row.OutsideRadius = radii.Max();
                row.InsideRadius = row.rowType == Row.RowType.disk ? 0 : Math.Max(0, radii.Min() - g.WallWidth);
                bottom = top;
            }
        }

        /// <summary>
        /// The feature, its inner accents at [1] and [3] and its outer accents at [0] and [4],
        /// which copy the inner values while g.FeatureLinked. Rows that g.FeatureSelection leaves
        /// out are set to none.
        /// </summary>
        private static List<Row> CreateFeatureRows()
        {
            int kept = g.FeatureSelection == "featurePlusTwo" ? 2 : g.FeatureSelection == "featurePlusOne" ? 1 : 0;
            List<Row> rows = new List<Row>();
            for (int i = 0; i < 5; i++)
            {
                bool outer = (i == 0 || i == 4) && !g.FeatureLinked;
                Row row = i == 2
                    ? new Row { rowType = Row.RowType.feature, Thickness = g.FeatureThickness, segmentSpan = (Row.SegmentSpan)g.FeatureSegmentSpan }
                    : new Row
                    {
                        rowType = g.IsFeatureAlternating ? Row.RowType.alternating : Row.RowType.accent,
                        Thickness = outer ? g.OuterThicknessUpDown : g.InnerThicknessUpDown,
                        Species = outer ? g.OuterSpecieTextBox : g.InnerSpecieTextBox,
                        segmentSpan = (Row.SegmentSpan)(outer ? g.OuterSegmentSpan : g.InnerSegmentSpan)
                    };
                if (Math.Abs(i - 2) > kept)
                {
                    row.rowType = Row.RowType.none;
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Adds regular rows until the stack reaches upTo, or, when nearest, until it ends as close
        /// to upTo as whole rows allow. A default thickness of 0 (BowlActions stores it) adds none.
        /// </summary>
        private static void AddRegularRows(double upTo, bool nearest)
        {
            if (g.DefThickness <= 0)
            {
                return;
            }
            double count = (upTo - StackHeight(g.Rows)) / g.DefThickness;
            // The small allowance keeps rounding errors from adding a row when the stack already
            // reaches upTo.
            count = nearest ? Math.Round(count) : Math.Ceiling(count - 1e-9);
            for (int i = 0; i < count; i++)
            {
                g.Rows.Add(new Row { rowType = Row.RowType.rowDefault });
            }
        }

        private static void AddRows(IEnumerable<Row> rows)
        {
            g.Rows.AddRange(rows.Where(row => row.rowType != Row.RowType.none));
        }

        private static double StackHeight(IEnumerable<Row> rows)
        {
            return rows.Where(row => row.rowType != Row.RowType.none).Sum(Thickness);
        }

        /// <summary>
        /// A thickness of 0 takes g.DefThickness, as the cutaway draws it.
        /// </summary>
        private static double Thickness(Row row)
        {
            return row.Thickness > 0 ? row.Thickness : g.DefThickness;
        }

        /// <summary>
        /// The radii of the outside wall that can be the largest or smallest between two heights:
        /// the profile points inside the range and the straight wall pieces where they cross either
        /// end. Heights beyond the profile are moved to its nearest end.
        /// </summary>
        private static List<double> WallRadii(double bottom, double top)
        {
            List<LatheSection> points = g.ProfilePoints;
            double lowest = points.Min(Height);
            double highest = points.Max(Height);
            bottom = Math.Min(Math.Max(bottom, lowest), highest);
            top = Math.Min(Math.Max(top, lowest), highest);
            List<double> radii = new List<double>();
            for (int i = 0; i < points.Count; i++)
            {
                double h = Height(points[i]);
                if (h >= bottom && h <= top)
                {
                    radii.Add(Radius(points[i]));
                }
                double h0 = i > 0 ? Height(points[i - 1]) : h;
                if (h0 == h)
                {
                    continue;
                }
                double r0 = Radius(points[i - 1]);
                foreach (double y in new[] { bottom, top })
                {
                    if ((y - h0) * (y - h) <= 0)
                    {
                        radii.Add(r0 + (Radius(points[i]) - r0) * (y - h0) / (h - h0));
                    }
                }
            }
            return radii;
        }

        /// <summary>
        /// Offset runs from 0 at the rim to 1 at the foot of the 400 px canvas, which the ruler
        /// scales to VesselHeight.
        /// </summary>
        private static double Height(LatheSection point)
        {
            return (1 - point.Offset) * g.VesselHeight;
        }

        /// <summary>
        /// Radius is a fraction of the 300 px canvas width; at the ruler's 400 / VesselHeight px
        /// per inch that is Radius * 0.75 * VesselHeight inches.
        /// </summary>
        private static double Radius(LatheSection point)
        {
            return point.Radius * 0.75 * g.VesselHeight;
        }
    }
}
