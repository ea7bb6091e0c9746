// Stand-in for the NAudio.Vorbis package, which is not served here: an Ogg Vorbis file read as a
// NAudio WaveStream of IEEE float samples, decoded by the served NVorbis package.
using System;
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Whole sample frames only: one float per channel.
            var samples = new float[count / waveFormat.BlockAlign * waveFormat.Channels];
            int read = reader.ReadSamples(samples, 0, samples.Length);
            Buffer.BlockCopy(samples, 0, buffer, offset, read * sizeof(float));
            return read * sizeof(float);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                reader.Dispose();
            base.Dispose(disposing);
        }
    }
}
