// Stand-in for the Persian text-shaping plug-in the game used (Fa.faConvert):
// gives Persian/Arabic letters their joined presentation forms and reverses each
// line for left-to-right rendering, keeping digit and Latin runs in reading order.
using System.Collections.Generic;
using System.Text;

public static class Fa
{
    private const char Zwnj = '\u200C';
    private const char Tatweel = '\u0640';
    private const char Lam = '\u0644';

    // Triples: letter, its isolated presentation form, number of forms.
    // The forms follow each other as isolated, final, initial, medial.
    // 1 = does not join, 2 = joins only to the previous letter, 4 = joins both ways.
    private static readonly int[] Table =
    {
        0x0621, 0xFE80, 1,  0x0622, 0xFE81, 2,  0x0623, 0xFE83, 2,  0x0624, 0xFE85, 2,
        0x0625, 0xFE87, 2,  0x0626, 0xFE89, 4,  0x0627, 0xFE8D, 2,  0x0628, 0xFE8F, 4,
        0x0629, 0xFE93, 2,  0x062A, 0xFE95, 4,  0x062B, 0xFE99, 4,  0x062C, 0xFE9D, 4,
        0x062D, 0xFEA1, 4,  0x062E, 0xFEA5, 4,  0x062F, 0xFEA9, 2,  0x0630, 0xFEAB, 2,
        0x0631, 0xFEAD, 2,  0x0632, 0xFEAF, 2,  0x0633, 0xFEB1, 4,  0x0634, 0xFEB5, 4,
        0x0635, 0xFEB9, 4,  0x0636, 0xFEBD, 4,  0x0637, 0xFEC1, 4,  0x0638, 0xFEC5, 4,
        0x0639, 0xFEC9, 4,  0x063A, 0xFECD, 4,  0x0641, 0xFED1, 4,  0x0642, 0xFED5, 4,
        0x0643, 0xFED9, 4,  0x0644, 0xFEDD, 4,  0x0645, 0xFEE1, 4,  0x0646, 0xFEE5, 4,
        0x0647, 0xFEE9, 4,  0x0648, 0xFEED, 2,  0x0649, 0xFEEF, 2,  0x064A, 0xFEF1, 4,
        0x0671, 0xFB50, 2,  0x067E, 0xFB56, 4,  0x0686, 0xFB7A, 4,  0x0698, 0xFB8A, 2,
        0x06A9, 0xFB8E, 4,  0x06AF, 0xFB92, 4,  0x06C0, 0xFBA4, 2,  0x06CC, 0xFBFC, 4
    };

    private static readonly Dictionary<char, int> FirstForm = new Dictionary<char, int>();
    private static readonly Dictionary<char, int> FormCount = new Dictionary<char, int>();

    // Lam followed by one of these alefs becomes one ligature (isolated form; final is +1).
    private static readonly Dictionary<char, char> LamAlef = new Dictionary<char, char>
    {
        { '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' }
    };

    private const string Opening = "()[]{}<>\u00AB\u00BB";
    private const string Mirrored = ")(][}{><\u00BB\u00AB";

    static Fa()
    {
        for (int i = 0; i < Table.Length; i += 3)
        {
            FirstForm[(char)Table[i]] = Table[i + 1];
            FormCount[(char)Table[i]] = Table[i + 2];
        }
    }

    public static string faConvert(this string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        string[] lines = Shape(s).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            bool cr = line.EndsWith("\r");
            if (cr)
            {
                line = line.Substring(0, line.Length - 1);
            }
            lines[i] = Reorder(line) + (cr ? "\r" : "");
        }
        return string.Join("\n", lines);
    }

    // How a character joins: 0 not at all, 2 only to the previous letter, 4 both ways.
    private static int JoinType(char c)
    {
        if (c == Tatweel)
        {
            return 4;
        }
        int count;
        return FormCount.TryGetValue(c, out count) && count > 1 ? count : 0;
    }

    private static bool IsMark(char c)
    {
        return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
    }

    private static int PrevBase(string s, int i)
    {
        i--;
        while (i >= 0 && IsMark(s[i]))
        {
            i--;
        }
        return i;
    }

    private static int NextBase(string s, int i)
    {
        i++;
        while (i < s.Length && IsMark(s[i]))
        {
            i++;
        }
        return i < s.Length ? i : -1;
    }

    private static string Shape(string s)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c == Zwnj)
            {
                continue;
            }
            int type = JoinType(c);
            if (type == 0 || c == Tatweel)
            {
                sb.Append(c == '\u0621' ? '\uFE80' : c);
                continue;
            }
            int prev = PrevBase(s, i);
            bool joinPrev = prev >= 0 && JoinType(s[prev]) == 4;
            int next = NextBase(s, i);
            char ligature;
            if (c == Lam && next >= 0 && LamAlef.TryGetValue(s[next], out ligature))
            {
                sb.Append((char)(ligature + (joinPrev ? 1 : 0)));
                sb.Append(s, i + 1, next - i - 1);   // the lam's harakat
                i = next;
                continue;
            }
            bool joinNext = type == 4 && next >= 0 && JoinType(s[next]) > 0;
            int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
            sb.Append((char)(FirstForm[c] + form));
        }
        return sb.ToString();
    }

    private static bool IsDigit(char c)
    {
        return (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9');
    }

    private static bool IsRtl(char c)
    {
        if (IsDigit(c) || (c >= '\u066A' && c <= '\u066C'))
        {
            return false;
        }
        return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
    }

    // Digits and Latin (or other left-to-right) letters keep their reading order.
    private static bool IsLtr(char c)
    {
        return IsDigit(c) || (char.IsLetter(c) && !IsRtl(c));
    }

    // Reverses a line by units: a letter with its harakat, or a whole left-to-right run.
    private static string Reorder(string line)
    {
        var units = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            char c = line[i];
            if (IsLtr(c))
            {
                int last = i;
                for (int k = i + 1; k < line.Length && !IsRtl(line[k]); k++)
                {
                    if (IsLtr(line[k]))
                    {
                        last = k;
                    }
                }
                units.Add(line.Substring(i, last - i + 1));
                i = last + 1;
                continue;
            }
            int end = i + 1;
            while (end < line.Length && IsMark(line[end]))
            {
                end++;
            }
            int m = Opening.IndexOf(c);
            string unit = line.Substring(i, end - i);
            units.Add(m >= 0 ? Mirrored[m] + unit.Substring(1) : unit);
            i = end;
        }
        units.Reverse();
        return string.Concat(units);
    }
}
