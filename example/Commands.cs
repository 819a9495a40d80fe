/*
 * Turns each typed line into an action on the running game, the way a finger or an eye would act
 * on the phone. Execute splits the line into words, matches the first word together with an exact
 * word count, and prints the usage line when nothing matches. "tap" finds a method by reflection
 * on an active object and calls it. "wait", "click" and "touch" drive time and input through
 * Engine. "show" and "screen" only print. Format renders values for "show", nesting to a limited
 * depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>The typed commands: what a finger and an eye do on the phone.</summary>
public static class Commands
{
	const string Usage = "usage: tap OBJECT METHOD [ARG] | wait SECONDS | click | touch PHASE X Y [PHASE X Y] | show OBJECT | screen";
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Execute(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
		// so "tap  Door   Open" gives three words; a null line becomes an empty one.
		string[] a = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # do nothing at all, not even the usage text, so a
		// script can hold comments.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		float seconds;
		if (a[0] == "tap" && a.Length >= 3) {
			// The words after the method name are joined back into one argument, so "tap Sign Say
			// hello world" passes "hello world"; repeated spaces inside it become one.
			Tap(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
			Engine.Frame();
		} else if (a[0] == "wait" && a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, Inv, out seconds)) {
			Engine.Run(seconds);
		} else if (a[0] == "click" && a.Length == 1) {
			Engine.Click();
			Engine.Frame();
		} else if (a[0] == "touch" && (a.Length == 4 || a.Length == 7) && Touches(a) is Touch[] touches) {
			Engine.SetTouches(touches);
			Engine.Frame();
		} else if (a[0] == "show" && a.Length == 2) {
			Show(a[1]);
		} else if (a[0] == "screen" && a.Length == 1) {
			if (Engine.GuiLog.Count == 0) Engine.Print("(nothing drawn)");
			foreach (string drawn in Engine.GuiLog) Engine.Print(drawn);
		} else {
			Engine.Print(Usage);
		}
	}

	static Touch[] Touches(string[] a)
	{
		List<Touch> touches = new List<Touch>();
		// The loop reads only whole triples: with 7 words, i takes 1 and then 4.
		for (int i = 1; i + 2 < a.Length; i += 3) {
			TouchPhase phase;
			float x, y;
			if (!Enum.TryParse(a[i], true, out phase) || !float.TryParse(a[i + 1], NumberStyles.Float, Inv, out x)
				|| !float.TryParse(a[i + 2], NumberStyles.Float, Inv, out y)) return null;
			// Finger ids follow the order typed, so the first triple gets 0 and the second 1; the
			// phase name is matched ignoring case, as in "began".
			touches.Add(new Touch { fingerId = touches.Count, phase = phase, position = new Vector2(x, y) });
		}
		return touches.ToArray();
	}

	static void Tap(string name, string method, string arg)
	{
		// Only objects active in the hierarchy can be tapped; when several share the name, the
		// first one in Engine.AllObjects wins.
		GameObject go = Engine.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		if (go == null) {
			Engine.Print(name + " is not on screen");
			return;
		}
		// OrderBy on a bool puts false first, so the game's own components are searched before
		// engine ones such as Transform; the sort is stable within each group.
		Component[] components = go.GetComponents<Component>().OrderBy(c => c.GetType().Assembly == typeof(Component).Assembly).ToArray();
		foreach (Component c in components) {
			// Each base type is searched separately with DeclaredOnly, because GetMethods on a
			// derived type does not return private methods of its base classes.
			for (Type t = c.GetType(); t != null; t = t.BaseType) {
				// Among methods of that name with at most one parameter, the one whose count
				// matches the argument comes first: "tap X Open" prefers Open() over Open(int).
				MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				if (m != null) {
					Call(c, m, arg);
					return;
				}
			}
		}
		// When no method matches, a public field of that name holding a UnityEvent is invoked with
		// no arguments.
		foreach (Component c in components) {
			if (c.GetType().GetField(method)?.GetValue(c) is UnityEvent e) {
				Call(e, typeof(UnityEvent).GetMethod("Invoke"), null);
				return;
			}
		}
		Engine.Print(name + " has no " + method);
	}

	static void Call(object target, MethodInfo m, string arg)
	{
		ParameterInfo[] ps = m.GetParameters();
		try {
			// Convert runs inside the try, so a bad argument such as "abc" for an int is printed
			// as an error of this method rather than stopping the loop.
			m.Invoke(target, ps.Length == 0 ? null : new[] { Convert(ps[0], arg) });
		} catch (Exception e) {
			// Invoke wraps an exception thrown by the called method in TargetInvocationException,
			// so the inner one is printed.
			Exception inner = e is TargetInvocationException ? e.InnerException : e;
			Engine.Print("[error] " + m.DeclaringType.Name + "." + m.Name + ": " + inner.GetType().Name + ": " + inner.Message);
		}
	}

	static object Convert(ParameterInfo p, string s)
	{
		Type t = p.ParameterType;
		// With no argument typed, the declared default is used, or else zero or null: SetCount(int
		// n) receives 0.
		if (s == null) return p.HasDefaultValue ? p.DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t == typeof(int)) return int.Parse(s, Inv);
		if (t == typeof(float)) return float.Parse(s, Inv);
		if (t == typeof(bool)) return bool.Parse(s);
		// A GameObject argument is looked up by name whether or not it is active, and becomes null
		// when no object has that name.
		if (t == typeof(GameObject)) return Engine.AllObjects.FirstOrDefault(o => o.name == s);
		// Any other parameter type is passed the raw string, and Invoke then throws, which Call
		// prints.
		return s;
	}

	static void Show(string name)
	{
		// Unlike Tap, inactive objects can be shown; an active one of the same name is preferred.
		GameObject go = Engine.AllObjects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (go == null) {
			Engine.Print("no object named " + name);
			return;
		}
		Engine.Print(go.name + " active=" + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (parent inactive)" : "")
			+ " tag=" + go.tag + " position=" + go.transform.position + " euler=" + go.transform.eulerAngles
			+ (go.transform.childCount > 0 ? " children=[" + string.Join(", ", go.transform.Cast<Transform>().Select(c => c.name)) + "]" : ""));
		Assembly engine = typeof(Component).Assembly;
		foreach (Component c in go.GetComponents<Component>()) {
			List<string> values = new List<string>();
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				string v = Format(f.GetValue(c), 0);
				if (v != null) values.Add(f.Name + "=" + v);
			}
			foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				// Only readable properties with a public setter, declared in the engine's assembly
				// and not indexed, are listed, and those already in the header line are left out.
				if (p.DeclaringType.Assembly != engine || !p.CanRead || !p.CanWrite || p.GetSetMethod() == null
					|| p.GetIndexParameters().Length > 0 || p.Name == "name" || p.Name == "tag"
					|| c is Transform && (p.Name == "position" || p.Name == "eulerAngles")) continue;
				string v;
				// A getter that throws skips just that property.
				try { v = Format(p.GetValue(c), 0); } catch (Exception) { continue; }
				if (v != null) values.Add(p.Name + "=" + v);
			}
			Engine.Print("  " + c.GetType().Name + (values.Count > 0 ? ": " + string.Join(" ", values) : ""));
		}
	}

	/// <summary>A shown value, or null for kinds that are not shown.</summary>
	static string Format(object v, int depth)
	{
		switch (v) {
			case null: return "null";
			// UnityEngine.Object overloads ==, so a destroyed object compares equal to null here.
			case UnityEngine.Object o: return o == null ? "null" : o.name;
			case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
			case bool b: return b.ToString();
			case Enum e: return e.ToString();
			// Up to three decimals are kept: 1.23456f gives "1.235", and 2f gives "2".
			case float f: return f.ToString("0.###", Inv);
			case double d: return d.ToString("0.###", Inv);
			case IFormattable n when v.GetType().IsPrimitive: return n.ToString(null, Inv);
			case Vector2 _: case Vector3 _: case Color _: case Rect _: return v.ToString();
			case IDictionary dict when depth < 3:
				return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => k + "=" + (Format(dict[k], depth + 1) ?? "?"))) + "}";
			case IList list when depth < 3:
				return "[" + string.Join(", ", list.Cast<object>().Select(x => Format(x, depth + 1) ?? "?")) + "]";
		}
		Type t = v.GetType();
		// Past depth 3, or for types outside the game's assembly, the value is not shown; the
		// caller prints "?" for a nested value and skips a top-level one.
		if (depth >= 3 || t.Assembly != typeof(CutScene).Assembly) return null;
		return "{" + string.Join(", ", t.GetFields(BindingFlags.Public | BindingFlags.Instance)
			.Select(f => f.Name + "=" + (Format(f.GetValue(v), depth + 1) ?? "?"))) + "}";
	}
}
