/*
 * Takes a snapshot of the graphics device's vendor, name, memory size and API version string from
 * Unity's SystemInfo at construction, so later device changes do not show up in an existing
 * instance.
 */
using System;
using UnityEngine;

[Serializable]
public class DataHardwareInfo
{
    public string graphicsVendor;   
    public string graphicsHardware; 
    public int graphicsMemory;
    public string graphicsVersion;
	
	public DataHardwareInfo()
	{
	    graphicsVendor = SystemInfo.graphicsDeviceVendor;
	    graphicsHardware = SystemInfo.graphicsDeviceName;
	    graphicsMemory = SystemInfo.graphicsMemorySize;
	    graphicsVersion = SystemInfo.graphicsDeviceVersion;
	}

	public void  Main(){}
}
