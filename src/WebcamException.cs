/*
 * Unity exception that passes its message unchanged to UnityException.
 */
using UnityEngine;

public class WebcamException : UnityException {
  public WebcamException(string exceptionMessage) : base(exceptionMessage) {
  }
}
