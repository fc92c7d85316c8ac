/*
 * Converts between hex strings, integers and colours; each colour channel becomes at least two hex
 * digits.
 */
using UnityEngine;
using System.Globalization;

public static class HexUtil {

  public static int HexToInt(this string value) {
    int result;
    try {
      // Any parse failure, including a "0x" prefix or a value too large for int, returns 0, so bad
      // input cannot be told apart from "0".
      result = int.Parse(value, NumberStyles.HexNumber);
    } catch (System.Exception) {
      result = 0;
    }
    return result;
  }

  public static string ToHex(this int value) {
    string hex = value.ToString("X");
    // Only one-digit results are padded: 5 gives "05", 255 gives "FF", and 256 gives "100".
    if (hex.Length == 1) {
      hex = "0" + hex;
    }
    return hex;
  }

  public static string ToHex(this float value) {
    return ToHex(Mathf.RoundToInt(value));
  }

  public static string ColorToHex(this Color color) {
    // Each 0..1 channel is scaled to 0..255 and rounded; (1, 0.5, 0, 1) gives 127.5 rounded to
    // 128, producing "FF8000FF".
    return (color.r * 255f).ToHex() + (color.g * 255f).ToHex() + (color.b * 255f).ToHex() + (color.a * 255f).ToHex();
  }
}
