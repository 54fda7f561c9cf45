/*
 * Wraps the native video-capture plugin for one camera at a time. Static state records whether the
 * capture framework is initialized and which Webcam is active. Constructing a new Webcam first
 * releases the active one, which also clears the initialized flag, so init runs again. The
 * constructor then connects to the device, applies the chosen mode, reads back the actual
 * resolution and starts an RGB24 stream. getAvailableWebcams enumerates devices by connecting to
 * each in turn, reading its modes and disconnecting again, while releaseWebcam stops the stream
 * and releases the framework.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;

//Reasonably Webcam is DirectShow webcam image capture interface.

public class Webcam {
	
	public enum WebcamImageType {Grey = 0, RGB24 = 1};
	
	/// <summary>
	/// The one Webcam whose stream was started, or null; each new instance releases it first.
	/// </summary>
	private static Webcam activeWebcam;
	/// <summary>
	/// Shared by every instance and by the static query, so init runs at most once until
	/// releaseWebcam clears the flag.
	/// </summary>
	private static bool isVidcapFrameworkInitalized;
	/// <summary>
	/// Defaults that hold until the constructor overwrites them with the resolution the device
	/// reports.
	/// </summary>
	private int _width = 320;
	private int _height = 240;
	
	//DLL interface functions.
	[DllImportAttribute("UnityMixar", EntryPoint="init")]
	private static extern bool init();
	
	[DllImportAttribute("UnityMixar", EntryPoint="nrOfDevices")]
	private static extern int nrOfDevices();
	
	[DllImportAttribute("UnityMixar", EntryPoint="getDeviceInfo")]
	private static extern bool getDeviceInfo(int deviceInfo, StringBuilder s);
	
	[DllImportAttribute("UnityMixar", EntryPoint="nrOfSupportedModes")]
	private static extern int nrOfSupportedModes();
	
	[DllImportAttribute("UnityMixar", EntryPoint="getModeInfo")]
	private static extern bool getModeInfo(int modeInfo, StringBuilder s);
	
	[DllImportAttribute("UnityMixar", EntryPoint="getModeData")]
	private static extern bool getModeData(int modeInfo, [In, Out] int[] data);
	
	[DllImportAttribute("UnityMixar", EntryPoint="connectToDevice")]
	private static extern bool connectToDevice(int deviceNr, [In, Out] int[] resolution);
	
	[DllImportAttribute("UnityMixar", EntryPoint="disconnectFromDevice")]
	private static extern bool disconnectFromDevice();
	
	[DllImportAttribute("UnityMixar", EntryPoint="setMode")]
	private static extern bool setMode(int modeNr, [In, Out] int[] resolution);
	
	[DllImportAttribute("UnityMixar", EntryPoint="startVideoStream")]
	private static extern bool startVideoStream(int camImageType);
	
	[DllImportAttribute("UnityMixar", EntryPoint="stopVideoStream")]
	private static extern bool stopVideoStream();
	
	[DllImportAttribute("UnityMixar", EntryPoint="updateVideoImageColors")]
	private static extern void updateVideoImageColors(int textureWidth, IntPtr colors);

	[DllImportAttribute("UnityMixar", EntryPoint="updateVideoImageColors2")]
	private static extern void updateVideoImageColors2(IntPtr colorsLeft, IntPtr colorsRight);

	[DllImportAttribute("UnityMixar", EntryPoint="release")]
	private static extern void release();
	
	//Constructor
    public Webcam(int deviceNr, int modeNr)
    {
        if(activeWebcam != null)
        {
            activeWebcam.releaseWebcam();
        }
        
        // only one instance of vidcaplib is allowed
        if(!isVidcapFrameworkInitalized)
        {
            if(!init())
            {
                throw new WebcamException("Error while initalize Webcam-Framework");
            }
            isVidcapFrameworkInitalized = true;
        }
        
        // The native calls fill this with width, then height; setMode overwrites what
        // connectToDevice wrote, so the mode's resolution is the one kept.
        int[] resolution = new int[2];
        if(!connectToDevice(deviceNr, resolution))
        {
            throw new WebcamException("Error while connect to device: " + deviceNr);
        }
        if(!setMode(modeNr, resolution))
        {
            // Disconnecting before the throw keeps a failed constructor from leaving the device
            // connected.
            disconnectFromDevice();
            throw new WebcamException("Error while setting mode: " + modeNr);
        }
        this._width = resolution[0];
        this._height = resolution[1];
        if (!startVideoStream((int)WebcamImageType.RGB24)) //camImageType: 0=GREY, 1=RBG24
        {
            disconnectFromDevice();
            throw new WebcamException("Error while strating the video stream");
        }
        // Set only after every step has succeeded, so a failed constructor leaves activeWebcam
        // null.
        activeWebcam = this;
    }
	
	//Getter
    public int width { get { return _width; } }
    public int height { get { return _height; } }


	//This method has to be called only once at start of the app
    public static WebcamInfo[] getAvailableWebcams()
    {
        // only one instance of vidcaplib is allowed
        if(!isVidcapFrameworkInitalized)
        {
            if(!init())
            {
                throw new WebcamException("Error while initalize Webcam-Framework");
            }
            isVidcapFrameworkInitalized = true;
        }
		
		//get all webacms
        int numDevices = nrOfDevices();
        // -1 is the native failure value; a count of zero simply returns an empty array.
        if(numDevices == -1)
        {
            throw new WebcamException("Error while query the number of available devices");
        }
        WebcamInfo[] devices = new WebcamInfo[numDevices];
		
		//get available resolutions
        for(int i = 0; i < numDevices; i++)
        {
            // Capacity for the device name that the native call writes.
            StringBuilder deviceName = new StringBuilder(256);
            if(!getDeviceInfo(i, deviceName))
            {
                throw new WebcamException("Error while query device info for device: " + i);
            }
            
            int[] resolution = new int[2];
            if(!connectToDevice(i, resolution))
            {
                throw new WebcamException("Error while connect to device: " + i);
            }
            
            // nrOfSupportedModes takes no device argument, so it reports on the device just
            // connected; each device is disconnected again before the loop moves on, leaving one
            // connected at a time.
            int numResolutions = nrOfSupportedModes();
            if(numResolutions == -1)
            {
                disconnectFromDevice();
                throw new WebcamException("Error while query number of modes from device: " + i);
            }
            WebcamResolutionInfo[] resolutionInfos = new WebcamResolutionInfo[numResolutions];
            for(int j = 0; j < numResolutions; j++)
            {
                // The native call fills three values for the mode, which are passed in order to
                // WebcamResolutionInfo along with the mode index j.
                int[] modeData = new int[3];
                if(!getModeData(j, modeData))
                {
                    disconnectFromDevice();
                    throw new WebcamException("Error while query mode data from device: " + i);
                }
                resolutionInfos[j] = new WebcamResolutionInfo(j, modeData[0], modeData[1], modeData[2]);
            }
            
            if(!disconnectFromDevice())
            {
                throw new WebcamException("Error while disconnect from device: " + i);
            }
            
            // The index i stored here is the same device number that connectToDevice took above.
            devices[i] = new WebcamInfo(i, deviceName.ToString(), resolutionInfos);
        }
        return devices;
    }
    
    public void releaseWebcam()
    {
        // Stops the stream before releasing the framework; clearing the flag makes the next
        // constructor or query call init again.
        stopVideoStream();
        release();
        isVidcapFrameworkInitalized = false;
        activeWebcam = null;
    }
    
    //Update texture colors arrray pointed by colors pointer.
    public void UpdateVideoImageColors2(IntPtr colorsLeft, IntPtr colorsRight)
    {
        updateVideoImageColors2(colorsLeft, colorsRight);
    }
}
