// Stand-in for Plugin.SimpleAudioPlayer: an audio device that keeps load/play/stop/loop/volume
// state instead of making sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        double Volume { get; set; }
        bool Loop { get; set; }
        bool CanSeek { get; }
        bool IsPlaying { get; }
        bool Load(Stream audio_stream);
        bool Load(string file_name);
        void Play();
        void Pause();
        void Stop();
        void Seek(double position);
    }

    public class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        /// <summary>Every player made, so the device can tell what is sounding.</summary>
        public static readonly List<SimpleAudioPlayer> Players = new List<SimpleAudioPlayer>();

        byte[] _data;

        public SimpleAudioPlayer() { lock (Players) Players.Add(this); }

        public double Volume { get; set; } = 0.5;
        public bool Loop { get; set; }
        public bool CanSeek => _data != null;
        public bool IsPlaying { get; private set; }
        public double Position { get; private set; }
        public string Source { get; private set; }

        public bool Load(Stream audio_stream)
        {
            Stop();
            if (audio_stream == null) return false;
            var memory = new MemoryStream();
            audio_stream.CopyTo(memory);
            _data = memory.ToArray();
            Source = $"stream ({_data.Length} bytes)";
            return true;
        }

        public bool Load(string file_name)
        {
            Stop();
            _data = File.Exists(file_name) ? File.ReadAllBytes(file_name) : null;
            Source = file_name;
            return _data != null;
        }

        /// <summary>
        /// Playback never ends on its own here: IsPlaying stays true until Pause, Stop or a new
        /// Load, and Loop changes nothing, where the real player stops at the track's end unless
        /// Loop is set.
        /// </summary>
        public void Play() => IsPlaying = _data != null;
        public void Pause() => IsPlaying = false;
        public void Stop() { IsPlaying = false; Position = 0; }
        public void Seek(double position) => Position = Math.Max(0, Math.Min(1, position));
    }

    public static class CrossSimpleAudioPlayer
    {
        static readonly Lazy<ISimpleAudioPlayer> _current = new Lazy<ISimpleAudioPlayer>(CreateSimpleAudioPlayer);
        public static ISimpleAudioPlayer Current => _current.Value;
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => new SimpleAudioPlayer();
    }
}
