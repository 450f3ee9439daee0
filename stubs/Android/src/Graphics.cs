// Stand-in for Mono.Android: Android.Graphics (+ Drawables) and Android.Text.TextPaint. Colours are real
// values; text metrics are simple estimates; canvas drawing is accepted and ignored (nothing is rendered).
using System;
using Android.Testing;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int _argb;
		public Color(int argb) { _argb = argb; }
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static implicit operator int(Color c) => c._argb;
		public static Color ParseColor(string colorString) => new Color(ResTable.ParseColor(colorString));
		public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | (red & 255) << 16 | (green & 255) << 8 | blue & 255);
		public static int GetRedComponent(int color) => (color >> 16) & 255;
		public static int GetGreenComponent(int color) => (color >> 8) & 255;
		public static int GetBlueComponent(int color) => color & 255;
		public override string ToString() => "#" + _argb.ToString("X8");
	}

	[Flags]
	public enum PaintFlags { UnderlineText = 8 }

	public enum TypefaceStyle { Bold = 1 }

	public class Typeface : Java.Lang.Object { }

	public class Paint : Java.Lang.Object
	{
		public bool AntiAlias { get; set; }
		public Color Color { get; set; }
		public float TextSize { get; set; } = 12;
		public float Ascent() => -0.8f * TextSize;
		public float Descent() => 0.2f * TextSize;
		public float MeasureText(string text) => 0.55f * TextSize * (text?.Length ?? 0);
	}

	public sealed class RectF : Java.Lang.Object
	{
		/// <summary>
		/// Set stores nothing, unlike Android's RectF, which keeps the four edges in its fields.
		/// </summary>
		public void Set(float left, float top, float right, float bottom) { }
	}

	/// <summary>Drawing is not rendered; only the save/restore depth is kept.</summary>
	public class Canvas : Java.Lang.Object
	{
		int _depth = 1;
		public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
		public void DrawText(string text, float x, float y, Paint paint) { }
		public void Rotate(float degrees, float px, float py) { }
		public int Save() => _depth++;
		/// <summary>
		/// A Restore with no matching Save is silently ignored; Android's Canvas throws on this
		/// underflow.
		/// </summary>
		public void Restore() { if (_depth > 1) _depth--; }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal Drawable(string name) { Value = name; }
	}
}

namespace Android.Text
{
	public class TextPaint : Graphics.Paint { }
}
