// Stand-in for the NAudio.Vorbis package, which is not served here: an Ogg Vorbis file read as a
// NAudio WaveStream of IEEE float samples, decoded by the served NVorbis package.
using System;
using System.Runtime.InteropServices;
using NAudio.Wave;
using NVorbis;

namespace NAudio.Vorbis
{
    public class VorbisWaveReader : WaveStream
    {
        private readonly VorbisReader reader;
        private readonly WaveFormat waveFormat;

        public VorbisWaveReader(string path)
        {
            reader = new VorbisReader(path);
            waveFormat = WaveFormat.CreateIeeeFloatWaveFormat(reader.SampleRate, reader.Channels);
        }

        public override WaveFormat WaveFormat => waveFormat;

        public override long Length => reader.TotalSamples * waveFormat.BlockAlign;

        public override long Position
        {
            get => reader.SamplePosition * waveFormat.BlockAlign;
            set => reader.SamplePosition = value / waveFormat.BlockAlign;
        }

        public override int Read(byte[] buffer, int offset, int count) => Read(buffer.AsSpan(offset, count));

        public override int Read(Span<byte> buffer)
        {
            // Whole sample frames only: one float per channel.
            var samples = MemoryMarshal.Cast<byte, float>(buffer);
            return reader.ReadSamples(samples.Slice(0, samples.Length / waveFormat.Channels * waveFormat.Channels)) * sizeof(float);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                reader.Dispose();
            base.Dispose(disposing);
        }
    }
}
