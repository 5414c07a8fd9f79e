// A cell on the board, x left to right and y bottom to top; two points are equal when both are.
using System;

public struct Point : IEquatable<Point>
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public int X { get { return x; } }
	public int Y { get { return y; } }

	public bool Equals(Point other)
	{
		return x == other.x && y == other.y;
	}

	public override bool Equals(object obj)
	{
		return obj is Point && Equals((Point)obj);
	}

	public override int GetHashCode()
	{
		return x * 31 + y;
	}

	public static bool operator ==(Point a, Point b)
	{
		return a.Equals(b);
	}

	public static bool operator !=(Point a, Point b)
	{
		return !a.Equals(b);
	}

	public override string ToString()
	{
		return string.Format("({0},{1})", x, y);
	}
}
