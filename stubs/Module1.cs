// Stand-in, not the real libraries: hidapi's calls (hid_open, hid_write, hid_read_timeout,
// hid_close, hid_exit) and the USB bootloader library's BSL_ calls, with one simulated keypad
// behind them, for machines that have no keypad. The keypad keeps its state in memory, starting
// from factory defaults, answers every command from that state and changes it on every set
// command. The members at the end plug, unplug and press keys for tests and drivers; nothing in
// src/ calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// hidapi's opaque device type.
/// </summary>
internal struct hid_device
{
    public int unused;
}

internal static unsafe partial class Module1
{
    // The IDs that the keypad carries in bootloader mode, as Firmware.resx names them.
    public const ushort BOOTLOADER_VID = 0x2047;
    public const ushort BOOTLOADER_PID = 0x0200;

    public const byte BSL_OK = 0;
    public const byte BSL_ERROR_NO_DEVICE = 1;
    public const byte BSL_ERROR_FILE = 2;
    public const byte BSL_ERROR_FORMAT = 3;

    internal static bool keypadPlugged = true;
    internal static bool keypadInBootloader;
    internal static byte productType = 1;
    internal static byte firmwareMajor = 1;
    internal static byte firmwareMinor = 7;
    internal static uint serialNumber = 20230417;
    internal static byte temperature = 24;
    internal static byte ledBrightness;
    internal static byte layout;
    internal static byte[] keyCodes = new byte[KEY_CODES_LENGTH];
    internal static byte[] multipleKeyCodes = new byte[MULTI_CODES_LENGTH];
    internal static string bleName;
    internal static string bleManufacturerData;
    internal static sbyte blePowerLevel;
    internal static byte bleEnable;
    internal static bool bleInstalled = true;
    internal static ushort keysDown;
    internal static Dictionary<uint, byte> flashImage = new Dictionary<uint, byte>();
    internal static List<byte> bleImage = new List<byte>();

    private static hid_device* openDevice;
    private static byte[] pendingReply;
    private static bool bslDeviceOpen;

    static Module1()
    {
        FactoryDefault();
    }

    internal static void FactoryDefault()
    {
        ledBrightness = 5;
        layout = 2;
        // Volume up, Left, Right, Down, Up, Enter, Tab, Space, F13 and F14, no modifiers.
        keyCodes = new byte[KEY_CODES_LENGTH];
        byte[] codes = { 0x80, 0x50, 0x4F, 0x51, 0x52, 0x28, 0x2B, 0x2C, 0x68, 0x69 };
        for (int key = 0; key < codes.Length; key++)
        {
            keyCodes[key * 2 + 1] = codes[key];
        }
        multipleKeyCodes = new byte[MULTI_CODES_LENGTH];
        bleName = "TouchLess";
        bleManufacturerData = "0102";
        blePowerLevel = 0;
        bleEnable = 1;
    }

    /// <summary>
    /// serial_number is ignored in this stub. hidapi, given one that is not null, opens only the
    /// device with that serial number.
    /// </summary>
    public static hid_device* hid_open(ushort vendor_id, ushort product_id, char* serial_number)
    {
        if (!keypadPlugged || keypadInBootloader || vendor_id != KEYPAD_VID || product_id != KEYPAD_PID)
        {
            return null;
        }
        openDevice = (hid_device*)Marshal.AllocHGlobal(sizeof(hid_device));
        pendingReply = null;
        return openDevice;
    }

    /// <summary>
    /// This stub refuses writes shorter than REPORT_LENGTH and reports REPORT_LENGTH bytes even
    /// when length is larger. hidapi returns the number of bytes it actually wrote.
    /// </summary>
    public static int hid_write(hid_device* dev, byte* data, nuint length)
    {
        if (dev == null || dev != openDevice || keypadInBootloader || length < REPORT_LENGTH)
        {
            return -1;
        }
        byte[] request = new byte[REPORT_LENGTH];
        Marshal.Copy((IntPtr)data, request, 0, REPORT_LENGTH);
        pendingReply = Answer(request);
        return REPORT_LENGTH;
    }

    public static int hid_read_timeout(hid_device* dev, byte* data, nuint length, int milliseconds)
    {
        if (dev == null || dev != openDevice)
        {
            return -1;
        }
        // With no reply waiting, this stub returns 0 at once and ignores milliseconds. hidapi
        // waits up to that long before returning 0 for a timeout.
        if (pendingReply == null)
        {
            return 0;
        }
        int count = Math.Min((int)length, REPORT_LENGTH);
        Marshal.Copy(pendingReply, 0, (IntPtr)data, count);
        pendingReply = null;
        return count;
    }

    public static void hid_close(hid_device* dev)
    {
        if (dev == openDevice)
        {
            openDevice = null;
        }
        Marshal.FreeHGlobal((IntPtr)dev);
    }

    /// <summary>
    /// Does nothing in this stub. hidapi's hid_exit frees the library's static data.
    /// </summary>
    public static int hid_exit()
    {
        return 0;
    }

    private static byte[] Answer(byte[] request)
    {
        byte[] reply = new byte[REPORT_LENGTH];
        reply[0] = REPORT_ID;
        reply[OFFSET_COMMAND] = request[OFFSET_COMMAND];
        switch (request[OFFSET_COMMAND])
        {
            case CMD_GET_STATUS:
                reply[STATUS_PRODUCT] = productType;
                reply[STATUS_FIRMWARE_MAJOR] = firmwareMajor;
                reply[STATUS_FIRMWARE_MINOR] = firmwareMinor;
                BitConverter.GetBytes(serialNumber).CopyTo(reply, STATUS_SERIAL);
                reply[STATUS_TEMPERATURE] = temperature;
                reply[STATUS_BRIGHTNESS] = ledBrightness;
                reply[STATUS_LAYOUT] = layout;
                keyCodes.CopyTo(reply, STATUS_KEY_CODES);
                break;
            case CMD_GET_MULTI_CODES:
                multipleKeyCodes.CopyTo(reply, OFFSET_DATA);
                break;
            case CMD_GET_BLE:
                Encoding.ASCII.GetBytes(bleName).CopyTo(reply, BLE_NAME);
                Encoding.ASCII.GetBytes(bleManufacturerData).CopyTo(reply, BLE_MANUFACTURER);
                reply[BLE_POWER] = (byte)blePowerLevel;
                reply[BLE_ENABLE] = bleEnable;
                reply[BLE_INSTALLED] = (byte)(bleInstalled ? 1 : 0);
                break;
            case CMD_GET_KEYS:
                BitConverter.GetBytes(keysDown).CopyTo(reply, KEYS_DOWN);
                break;
            case CMD_SET_SETTINGS:
                if (request[STATUS_BRIGHTNESS] > 9 || request[STATUS_LAYOUT] > 5)
                {
                    reply[OFFSET_COMMAND] = CMD_REFUSED;
                    break;
                }
                ledBrightness = request[STATUS_BRIGHTNESS];
                layout = request[STATUS_LAYOUT];
                Array.Copy(request, STATUS_KEY_CODES, keyCodes, 0, KEY_CODES_LENGTH);
                break;
            case CMD_SET_MULTI_CODES:
                Array.Copy(request, OFFSET_DATA, multipleKeyCodes, 0, MULTI_CODES_LENGTH);
                break;
            case CMD_SET_BLE:
                bleName = Encoding.ASCII.GetString(request, BLE_NAME, BLE_NAME_LENGTH).TrimEnd('\0');
                bleManufacturerData = Encoding.ASCII.GetString(request, BLE_MANUFACTURER, BLE_MANUFACTURER_LENGTH).TrimEnd('\0');
                blePowerLevel = (sbyte)request[BLE_POWER];
                bleEnable = request[BLE_ENABLE];
                break;
            case CMD_FACTORY_DEFAULT:
                FactoryDefault();
                break;
            case CMD_ENTER_BOOTLOADER:
                keypadInBootloader = true;
                break;
            case CMD_BLE_FIRMWARE_BLOCK:
                uint offset = BitConverter.ToUInt32(request, BLOCK_OFFSET);
                int length = request[BLOCK_LENGTH];
                if (offset == 0)
                {
                    bleImage.Clear();
                }
                if (!bleInstalled || offset != bleImage.Count || length > REPORT_LENGTH - BLOCK_DATA)
                {
                    reply[OFFSET_COMMAND] = CMD_REFUSED;
                    break;
                }
                for (int i = 0; i < length; i++)
                {
                    bleImage.Add(request[BLOCK_DATA + i]);
                }
                break;
            default:
                reply[OFFSET_COMMAND] = CMD_REFUSED;
                break;
        }
        return reply;
    }

    public static byte BSL_RegisterUSBDeviceNotification(void* hWnd)
    {
        return BSL_OK;
    }

    public static byte BSL_UnRegisterUSBDeviceNotification()
    {
        return BSL_OK;
    }

    public static uint BSL_NumOfUSBDevices(ushort vid, ushort pid)
    {
        return keypadPlugged && keypadInBootloader && vid == BOOTLOADER_VID && pid == BOOTLOADER_PID ? 1u : 0u;
    }

    public static byte BSL_OpenDevice(ushort vid, ushort pid, uint deviceIndex)
    {
        bslDeviceOpen = deviceIndex < BSL_NumOfUSBDevices(vid, pid);
        return bslDeviceOpen ? BSL_OK : BSL_ERROR_NO_DEVICE;
    }

    /// <summary>
    /// Programs a TI-TXT file: "@" address lines, lines of hex bytes, "q" at the end. A file
    /// in any other form leaves the flash image as it was.
    /// </summary>
    public static byte BSL_ProgramTxtFile(char* fileName)
    {
        if (!bslDeviceOpen)
        {
            return BSL_ERROR_NO_DEVICE;
        }
        string[] lines;
        try
        {
            lines = File.ReadAllLines(new string(fileName));
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            return BSL_ERROR_FILE;
        }
        Dictionary<uint, byte> image = new Dictionary<uint, byte>();
        uint address = 0;
        bool addressSet = false;
        bool ended = false;
        foreach (string text in lines)
        {
            string line = text.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (ended)
            {
                return BSL_ERROR_FORMAT;
            }
            if (line == "q" || line == "Q")
            {
                ended = true;
            }
            else if (line[0] == '@')
            {
                addressSet = uint.TryParse(line.Substring(1), NumberStyles.AllowHexSpecifier, null, out address);
                if (!addressSet)
                {
                    return BSL_ERROR_FORMAT;
                }
            }
            else
            {
                foreach (string token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    byte value;
                    if (!addressSet || token.Length != 2 || !byte.TryParse(token, NumberStyles.AllowHexSpecifier, null, out value))
                    {
                        return BSL_ERROR_FORMAT;
                    }
                    image[address++] = value;
                }
            }
        }
        if (!ended)
        {
            return BSL_ERROR_FORMAT;
        }
        flashImage = image;
        return BSL_OK;
    }

    /// <summary>
    /// Restarts the open device into its running firmware.
    /// </summary>
    public static byte BSL_ResetDevice()
    {
        if (!bslDeviceOpen)
        {
            return BSL_ERROR_NO_DEVICE;
        }
        bslDeviceOpen = false;
        keypadInBootloader = false;
        return BSL_OK;
    }

    internal static void PlugKeypad()
    {
        keypadPlugged = true;
    }

    /// <summary>
    /// Unplugging powers the keypad off: open handles stop answering, and it starts in its
    /// running firmware when plugged in again.
    /// </summary>
    internal static void UnplugKeypad()
    {
        keypadPlugged = false;
        keypadInBootloader = false;
        bslDeviceOpen = false;
        openDevice = null;
        keysDown = 0;
    }

    internal static void PressKey(int key)
    {
        keysDown |= (ushort)(1 << (key - 1));
    }

    internal static void ReleaseKey(int key)
    {
        keysDown &= (ushort)~(1 << (key - 1));
    }
}
