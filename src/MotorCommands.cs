/*
 * Builds motor commands as MessagePayload objects and posts them to the motor worker's queue
 * through a MotorController created without its own thread. The datagram is sent later, on the
 * worker thread of an active MotorController.
 */
using System;

internal class MessagePayload
{
    private string text;

    private int dataLength;

    private byte[] data;

    public string Text
    {
        get { return text; }
        set { this.text = value; }
    }

    public int DataLength
    {
        get { return dataLength; }
        set { this.dataLength = value; }
    }

    public byte[] Data
    {
        get { return data; }
        set { this.data = value; }
    }

    public MessagePayload(string body)
    {
        this.Text = body;
        this.DataLength = 0;
    }

    /// <summary>
    /// Throws when _params is null, because DataLength is read from it.
    /// </summary>
    public MessagePayload(string body, byte[] _params)
    {
        this.Text = body;
        this.Data = _params;
        this.DataLength = this.Data.Length;
    }
}

internal static class MotorCommands
{
    public static void StartMotor()
    {
        var args_msg = new MessagePayload(StringResources.GetString(824));
        var motorController = new MotorController(false);
        motorController.SendMessage(args_msg);
    }

    public static void StopMotor()
    {
        var args_msg = new MessagePayload(StringResources.GetString(831));
        var motorController = new MotorController(false);
        motorController.SendMessage(args_msg);
    }

    public static void SetSpeed(int speed)
    {
        // The cast keeps the low 16 bits, so 70000 becomes 4464; BitConverter uses machine byte
        // order, giving DC 05 for 1500 on little-endian hardware.
        byte[] array = BitConverter.GetBytes((ushort) speed);
        var args_msg = new MessagePayload(StringResources.GetString(818), array);
        var motorController = new MotorController(false);
        motorController.SendMessage(args_msg);
    }
}
