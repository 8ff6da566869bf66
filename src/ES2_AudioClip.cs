/*
 * Stores an AudioClip as a field count followed by its name, sample count, channel count,
 * frequency and interleaved float samples, and rebuilds a clip from that layout.
 */
using System.ComponentModel;
using UnityEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip))
	{
		key = 25;
	}

	public override void Write(object data, ES2Writer writer)
	{
		AudioClip c = (AudioClip) data;
		// The leading 5 is the number of fields that follow; Read loops over that count.
		writer.Write((byte) 5);
		// Interleaved buffer size is samples times channels, e.g. 1000 samples in stereo give 2000
		// floats.
		float[] arr = new float[c.samples * c.channels];
		c.GetData(arr, 0);
		writer.Write(c.name);
		writer.Write(c.samples);
		writer.Write(c.channels);
		writer.Write(c.frequency);
		writer.Write<float>(arr);
	}
	public override object Read(ES2Reader reader)
	{
		AudioClip c = null;
		string name = string.Empty;
		int samples = 0;
		int channels = 0;
		int frequency = 0;
		// With a count below 5 the loop ends before the clip is created, so null is returned.
		for(int i = reader.Read_byte(), j = 0; j < i; ++j)
			switch(j)
			{
				case 0: name = reader.Read_string(); break;
				case 1: samples = reader.Read_int(); break;
				case 2: channels = reader.Read_int(); break;
				case 3: frequency = reader.Read_int(); break;
				// The clip can only be created once all four header values have been read, then it
				// is filled from offset 0.
				case 4: c = AudioClip.Create(name, samples, channels, frequency, false); c.SetData(reader.ReadArray<float>(new ES2_float()), 0); break;
				// A count above 5 stops at the sixth field and returns the clip without reading
				// further.
				default: return c;
			}
		return c;
	}
}
