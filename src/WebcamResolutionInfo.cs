/*
 * Immutable description of one capture mode: mode number, width, height and refresh rate, all set
 * by the constructor.
 */
using UnityEngine;

public class WebcamResolutionInfo {
	
	public readonly int modeNr = -1;
	public readonly int widthResolution = -1;
	public readonly int heightResolution = -1;
	public readonly int refreshRate = -1;
	
	public WebcamResolutionInfo(int modeNr, int widthResolution, int heightResolution, int refreshRate) {
		this.modeNr = modeNr;
		this.widthResolution = widthResolution;
		this.heightResolution = heightResolution;
		this.refreshRate = refreshRate;
	}
}
