/*
 * Stores floats as fixed-point hundredths, in a short for Half and an sbyte for One. The cast
 * truncates, so 1.239 is written as 123 and reads back as 1.23.
 */
using System.IO;

public static class IOUtils {
    public static float ReadHalf(this BinaryReader reader) {
        return (short)(reader.ReadInt16()) / 100.0f;
    }

    public static void WriteHalf(this BinaryWriter writer, float val) {
        short halfRes = (short)(val * 100.0f);
        writer.Write(halfRes);
    }

    public static float ReadOne(this BinaryReader reader) {
        return reader.ReadSByte() / 100.0f;
    }

    public static void WriteOne(this BinaryWriter writer, float val) {
        sbyte oneRes = (sbyte)(val * 100.0f);
        writer.Write(oneRes);
    }
}
