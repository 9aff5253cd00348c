using System;
using System.Runtime.InteropServices;

/// <summary>
/// The keypad link: the open hidapi handle and the layout of the 65-byte reports that the
/// keypad takes and answers. hidapi's calls and the bootloader's BSL_ calls are in the other
/// part of this class.
/// </summary>
internal static unsafe partial class Module1
{
    /// <summary>
    /// The open keypad, null while none is open.
    /// </summary>
    public static hid_device* hid_handle;

    public const ushort KEYPAD_VID = 0x2047;
    public const ushort KEYPAD_PID = 0x0964;

    public const int REPORT_LENGTH = 65;
    public const byte REPORT_ID = 0;
    public const int READ_TIMEOUT_MS = 1000;

    // Byte 0 is the report ID, byte 1 the command, which the reply echoes; data follows.
    public const int OFFSET_COMMAND = 1;
    public const int OFFSET_DATA = 2;

    public const byte CMD_GET_STATUS = 0x01;
    public const byte CMD_GET_MULTI_CODES = 0x02;
    public const byte CMD_GET_BLE = 0x03;
    public const byte CMD_GET_KEYS = 0x04;
    public const byte CMD_SET_SETTINGS = 0x11;
    public const byte CMD_SET_MULTI_CODES = 0x12;
    public const byte CMD_SET_BLE = 0x13;
    public const byte CMD_FACTORY_DEFAULT = 0x20;
    public const byte CMD_ENTER_BOOTLOADER = 0x21;
    public const byte CMD_BLE_FIRMWARE_BLOCK = 0x22;
    // The keypad answers a command that it refuses with this code in place of the echo.
    public const byte CMD_REFUSED = 0xFF;

    // CMD_GET_STATUS reply; CMD_SET_SETTINGS takes brightness, layout and key codes at the
    // same offsets.
    public const int STATUS_PRODUCT = 2;
    public const int STATUS_FIRMWARE_MAJOR = 3;
    public const int STATUS_FIRMWARE_MINOR = 4;
    public const int STATUS_SERIAL = 5;
    public const int STATUS_TEMPERATURE = 9;
    public const int STATUS_BRIGHTNESS = 10;
    public const int STATUS_LAYOUT = 11;
    public const int STATUS_KEY_CODES = 12;
    public const int KEY_CODES_LENGTH = 32;
    // CMD_GET_MULTI_CODES reply and CMD_SET_MULTI_CODES data, from OFFSET_DATA.
    public const int MULTI_CODES_LENGTH = 50;

    // CMD_GET_BLE reply; CMD_SET_BLE takes name, manufacturer data, power and enable at the
    // same offsets. Text is ASCII, padded with zeros.
    public const int BLE_NAME = 2;
    public const int BLE_NAME_LENGTH = 20;
    public const int BLE_MANUFACTURER = 22;
    public const int BLE_MANUFACTURER_LENGTH = 20;
    public const int BLE_POWER = 42;
    public const int BLE_ENABLE = 43;
    public const int BLE_INSTALLED = 44;

    // CMD_GET_KEYS reply: one bit a key, key 1 in bit 0.
    public const int KEYS_DOWN = 2;

    // CMD_BLE_FIRMWARE_BLOCK: 32-bit offset, length, then the bytes. A block at offset 0
    // starts a new image.
    public const int BLOCK_OFFSET = 2;
    public const int BLOCK_LENGTH = 6;
    public const int BLOCK_DATA = 7;
    public const int BLE_BLOCK_SIZE = 32;

    public static void hid_exit_safely(hid_device* handle)
    {
        hid_close(handle);
        hid_exit();
        hid_handle = null;
    }

    public static void FreeNativeMemory(void* memory)
    {
        Marshal.FreeHGlobal((IntPtr)memory);
    }

    /// <summary>
    /// Writes report as the given command to the open keypad and reads the reply into it.
    /// Returns 0 when the keypad answered that command.
    /// </summary>
    public static int SendCommand(byte command, byte[] report)
    {
        if (hid_handle == null)
        {
            return -1;
        }
        report[0] = REPORT_ID;
        report[OFFSET_COMMAND] = command;
        fixed (byte* data = report)
        {
            if (hid_write(hid_handle, data, (nuint)report.Length) < 0 ||
                hid_read_timeout(hid_handle, data, (nuint)report.Length, READ_TIMEOUT_MS) <= 0)
            {
                return -1;
            }
        }
        return report[OFFSET_COMMAND] == command ? 0 : 1;
    }
}
