// Stand-in for the $P point-cloud gesture recognizer (PDollarGestureRecognizer), written from the
// published algorithm: gestures are resampled, scaled and centred clouds of points, matched
// greedily from several start points with falling weights, the smaller of both directions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PDollarGestureRecognizer
{
    public class Point
    {
        public float X, Y;
        public int StrokeID;

        public Point(float x, float y, int strokeId)
        {
            X = x;
            Y = y;
            StrokeID = strokeId;
        }

        public static float GetDistance(Point a, Point b) => MathF.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }

    public class Gesture
    {
        public const int SamplingResolution = 32;
        public Point[] Points;
        public string Name;

        public Gesture(Point[] points, string gestureName = "")
        {
            Name = gestureName;
            Points = TranslateToOrigin(Scale(Resample(points, SamplingResolution)));
        }

        /// <summary>Scales to a unit box, keeping the shape.</summary>
        static Point[] Scale(Point[] points)
        {
            float minX = points.Min(p => p.X), minY = points.Min(p => p.Y);
            float size = Math.Max(points.Max(p => p.X) - minX, points.Max(p => p.Y) - minY);
            if (size == 0) size = 1;
            return points.Select(p => new Point((p.X - minX) / size, (p.Y - minY) / size, p.StrokeID)).ToArray();
        }

        static Point[] TranslateToOrigin(Point[] points)
        {
            float cx = points.Average(p => p.X), cy = points.Average(p => p.Y);
            return points.Select(p => new Point(p.X - cx, p.Y - cy, p.StrokeID)).ToArray();
        }

        /// <summary>n points evenly spaced along the strokes' path.</summary>
        static Point[] Resample(Point[] points, int n)
        {
            float length = 0;
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].StrokeID == points[i - 1].StrokeID) length += Point.GetDistance(points[i - 1], points[i]);
            }
            float interval = length / (n - 1), walked = 0;
            var source = new List<Point>(points);
            var result = new List<Point> { source[0] };
            for (int i = 1; i < source.Count && interval > 0; i++)
            {
                if (source[i].StrokeID != source[i - 1].StrokeID) continue;
                float d = Point.GetDistance(source[i - 1], source[i]);
                if (walked + d >= interval && d > 0)
                {
                    float t = (interval - walked) / d;
                    var q = new Point(source[i - 1].X + t * (source[i].X - source[i - 1].X),
                        source[i - 1].Y + t * (source[i].Y - source[i - 1].Y), source[i].StrokeID);
                    result.Add(q);
                    source.Insert(i, q);
                    walked = 0;
                }
                else
                {
                    walked += d;
                }
            }
            while (result.Count < n) result.Add(source[source.Count - 1]);
            return result.Take(n).ToArray();
        }
    }

    public class Result
    {
        public string GestureClass;
        public float Score;
    }

    public static class PointCloudRecognizer
    {
        /// <summary>The nearest template's name. Score is 1 for a perfect match and falls toward 0
        /// with the match distance.</summary>
        public static Result Classify(Gesture candidate, Gesture[] trainingSet)
        {
            float best = float.PositiveInfinity;
            string name = "";
            foreach (Gesture template in trainingSet)
            {
                float d = GreedyCloudMatch(candidate.Points, template.Points);
                if (d < best)
                {
                    best = d;
                    name = template.Name;
                }
            }
            return new Result { GestureClass = name, Score = 1 / (1 + best / DistanceScale) };
        }

        /// <summary>The match distance at which the score is one half.</summary>
        const float DistanceScale = 3.5f;

        static float GreedyCloudMatch(Point[] points, Point[] template)
        {
            int n = points.Length;
            int step = (int)Math.Floor(Math.Pow(n, 0.5));
            float min = float.PositiveInfinity;
            for (int start = 0; start < n; start += step)
            {
                min = Math.Min(min, Math.Min(CloudDistance(points, template, start), CloudDistance(template, points, start)));
            }
            return min;
        }

        /// <summary>Matches each point, from start on, to its nearest unmatched point in the other
        /// cloud; earlier matches weigh more.</summary>
        static float CloudDistance(Point[] points, Point[] template, int start)
        {
            int n = points.Length;
            var matched = new bool[n];
            float sum = 0;
            int i = start;
            do
            {
                int index = -1;
                float min = float.PositiveInfinity;
                for (int j = 0; j < n; j++)
                {
                    if (matched[j]) continue;
                    float d = Point.GetDistance(points[i], template[j]);
                    if (d < min)
                    {
                        min = d;
                        index = j;
                    }
                }
                matched[index] = true;
                float weight = 1 - ((i - start + n) % n) / (float)n;
                sum += weight * min;
                i = (i + 1) % n;
            } while (i != start);
            return sum;
        }
    }

    /// <summary>Gestures as XML: &lt;Gesture Name="V"&gt;&lt;Point X="0" Y="0" ID="0"/&gt;...&lt;/Gesture&gt;.</summary>
    public static class GestureIO
    {
        public static Gesture ReadGestureFromXML(string xml)
        {
            XElement root = XElement.Parse(xml);
            Point[] points = root.Elements("Point").Select(p =>
                new Point((float)p.Attribute("X"), (float)p.Attribute("Y"), (int?)p.Attribute("ID") ?? 0)).ToArray();
            return new Gesture(points, (string)root.Attribute("Name"));
        }

        public static Gesture ReadGestureFromFile(string fileName) => ReadGestureFromXML(File.ReadAllText(fileName));
    }
}
