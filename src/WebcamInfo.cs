/// <summary>
/// Holds the result of enumerating one device: its device number, the name it reported and the
/// resolution modes that Webcam.getAvailableWebcams read for it.
/// </summary>
public class WebcamInfo {
	public readonly int deviceNr = -1; // the passed in device number
	public readonly string deviceName = "";
	public WebcamResolutionInfo[] resolutionInfo;
		
	public WebcamInfo(int deviceNr, string deviceName, WebcamResolutionInfo[] resolutionInfo)
    {
        this.deviceNr = deviceNr;
        this.deviceName = deviceName;
        this.resolutionInfo = resolutionInfo;
    }
}
