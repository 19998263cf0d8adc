using System.Collections;
using System.Globalization;

// Reads the values out of a line by a pattern, as sscanf does: %s gives a string and %f a float,
// each running up to the pattern's next literal text.
public static class TextScanner
{
	public static ArrayList Scan(string pattern, string text)
	{
		ArrayList values = new ArrayList();
		int p = 0;
		int t = 0;

		while (p < pattern.Length)
		{
			if (pattern[p] == '%' && p + 1 < pattern.Length)
			{
				char type = pattern[p + 1];
				p += 2;

				int next = pattern.IndexOf('%', p);
				string literal = next == -1 ? pattern.Substring(p) : pattern.Substring(p, next - p);
				int end = literal.Length > 0 ? text.IndexOf(literal, t) : text.Length;
				if (end == -1)
					break;

				string field = text.Substring(t, end - t).Trim();
				if (type == 'f')
				{
					float f;
					if (!float.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
						break;
					values.Add(f);
				}
				else
				{
					values.Add(field);
				}
				t = end;
			}
			else
			{
				int next = pattern.IndexOf('%', p + 1);
				string literal = next == -1 ? pattern.Substring(p) : pattern.Substring(p, next - p);
				int at = text.IndexOf(literal, t);
				if (at == -1)
					break;

				t = at + literal.Length;
				p += literal.Length;
			}
		}

		return values;
	}
}
