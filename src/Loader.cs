/*
 * Static helpers that split a string into runs of letters or digits, or into runs of numbers. Each
 * pass collects one run, drops the single separator after it, and skips empty runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Loader : MonoBehaviour {

	public static List<string> StringToArrayString (string s) {
		List<string> lst = new List<string> ();
		while (s.Length > 0) {
			string t = string.Empty;
			while (char.IsLetterOrDigit(s[0])) {
				t += s[0];
				s = s.Remove (0, 1);
				if (s.Length == 0)
					break;
			}
			if (s.Length > 0)
				s = s.Remove (0, 1);
			if (t != string.Empty) {
				lst.Add (t);
			}
		}
		return lst;
	}

	public static List<int> StringToArrayInt (string s) {
		List<int> lst = new List<int> ();
		while (s.Length > 0) {
			string t = string.Empty;
			while (char.IsNumber(s[0])) {
				t += s[0];
				s = s.Remove (0, 1);
				if (s.Length == 0)
					break;
			}
			if (s.Length > 0)
				s = s.Remove (0, 1);
			if (t != string.Empty) {
				// "4,,17" yields 4 and 17, because the empty run between the two commas is
				// skipped.
				lst.Add (int.Parse(t));
			}
		}
		return lst;
	}
}
