/*
 * Declares writing of ints and byte arrays or slices, flushing, and a long Value.
 */
namespace BinaryWriting
{
    internal interface IBinaryWriter
    {
        void Flush();
        void Write(int p0);
        void Write(byte[] p0);
        void Write(byte[] p0, int p1, int p2);

        long Value { get; }

    }
}
