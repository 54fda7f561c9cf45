using UnityEngine;

/// <summary>
/// Variables that determine the type of the sent message
/// </summary>
public enum MessengerMode
{
  /// <summary>
  /// Brodcast a message without any listener. The message should not return anything.
  /// </summary>
  DONT_REQUIRE_LISTENER,
  
  /// <summary>
  /// Sent a message and expecting a listener. The message should be able
  /// to return a value of the specific type.
  /// </summary>
  REQUIRE_LISTENER,
}
