using System;

/// A Unity based version of MonoPInvokeCallback from Mono.Runtime.InteropServices.  Used to indicate iOS can pinvoke back
/// to a static function that communicates with the Unity Engine C Sharp scripts.
public sealed class MonoPInvokeCallbackAttribute : Attribute {
  /// <summary>
  /// The type argument matches the attribute's usage syntax and is never stored.
  /// </summary>
  public MonoPInvokeCallbackAttribute(Type type) {}
}
