// Stand-in for the Spine runtime (spine-csharp): skeleton data (skins, animations), the skeleton
// (skin, flips, attachments per slot) and the animation state (tracks, queued entries, time scale,
// loop, Start and Complete events). Nothing is drawn.
//
// SkeletonAnimation.Reset rebuilds the skeleton (e.g. for a new skin) and keeps the animation
// state with its tracks and listeners.
//
// Animations keep time for real: an entry's time advances with the frames (scaled by the
// SkeletonAnimation's and the entry's time scale); Complete fires when it reaches EndTime (every
// time a loop passes it, and for a backwards entry when it comes down to EndTime); an entry queued
// with AddAnimation starts when the one before it completes (plus its delay). An animation whose
// data has no keys (every animation of a blank skeleton) lasts 1 second.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration) { this.name = name; Duration = duration; }
		public string name { get; private set; }
		public float Duration { get; set; }
	}

	public class Skin
	{
		public Skin(string name) { this.name = name; }
		public string name { get; private set; }
		public string Name { get { return name; } }
	}

	public class SkeletonData
	{
		public List<Skin> skins = new List<Skin>();
		public List<Animation> animations = new List<Animation>();

		public Animation FindAnimation(string animationName)
		{
			return animations.Find(a => a.name == animationName);
		}

		public Skin FindSkin(string skinName)
		{
			return skins.Find(s => s.name == skinName);
		}
	}

	public class Skeleton
	{
		readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

		public Skeleton(SkeletonData data) { this.data = data; }

		public SkeletonData data { get; private set; }
		public bool FlipX { get; set; }
		public bool FlipY { get; set; }
		public Skin Skin { get; private set; }

		// the skin of that name (the default skin for null or an unknown name)
		internal void SetSkin(string skinName)
		{
			Skin = (skinName != null ? data.FindSkin(skinName) : null) ?? data.FindSkin("default") ?? (data.skins.Count > 0 ? data.skins[0] : null);
		}

		public void SetAttachment(string slotName, string attachmentName)
		{
			attachments[slotName] = attachmentName;
		}
	}

	public class AnimationStateData
	{
		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
		public SkeletonData skeletonData { get; private set; }
	}

	public class TrackEntry
	{
		internal float delay;			// after the entry before it completes
		internal int completions;		// how often it has reached EndTime
		internal float sinceComplete;	// seconds played since it first completed

		public TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
			EndTime = animation.Duration;
			TimeScale = 1;
		}

		public Animation Animation { get; private set; }
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float EndTime { get; set; }
		public float TimeScale { get; set; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event CompleteDelegate Complete;

		readonly List<TrackEntry> current = new List<TrackEntry>();
		readonly List<List<TrackEntry>> queued = new List<List<TrackEntry>>();

		public AnimationState(AnimationStateData data) { Data = data; }

		public AnimationStateData Data { get; internal set; }

		public void ClearTracks()
		{
			for (int i = 0; i < current.Count; i++) ClearTrack(i);
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= current.Count) return;
			current[trackIndex] = null;
			queued[trackIndex].Clear();
		}

		// queues the animation after the track's last entry (it starts delay seconds after that one
		// completes); on an empty track it starts at once
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			if (animation == null) throw new ArgumentNullException("animation");
			while (current.Count <= trackIndex)
			{
				current.Add(null);
				queued.Add(new List<TrackEntry>());
			}
			TrackEntry entry = new TrackEntry(animation, loop);
			entry.delay = Math.Max(0, delay);
			if (current[trackIndex] == null)
			{
				SetCurrent(trackIndex, entry);
			}
			else
			{
				queued[trackIndex].Add(entry);
			}
			return entry;
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			current[trackIndex] = entry;
			if (Start != null) Start(this, trackIndex);
		}

		// advances every track by delta seconds (already scaled by the skeleton's time scale)
		public void Update(float delta)
		{
			for (int i = 0; i < current.Count; i++)
			{
				TrackEntry entry = current[i];
				if (entry == null) continue;

				float step = delta * entry.TimeScale;
				entry.Time += step;
				if (entry.completions > 0) entry.sinceComplete += Math.Abs(step);

				int count = Completions(entry);
				if (count > entry.completions)
				{
					entry.completions = count;
					if (Complete != null) Complete(this, i, count);
					if (current[i] != entry) continue;	// a listener changed the track
				}

				if (queued[i].Count > 0 && entry.completions > 0 && entry.sinceComplete >= queued[i][0].delay)
				{
					TrackEntry next = queued[i][0];
					queued[i].RemoveAt(0);
					SetCurrent(i, next);
				}
			}
		}

		// how often the entry has reached its end so far
		static int Completions(TrackEntry entry)
		{
			if (entry.TimeScale >= 0)
			{
				if (entry.EndTime <= 0) return entry.Time >= entry.EndTime ? 1 : 0;
				if (!entry.Loop) return entry.Time >= entry.EndTime ? 1 : 0;
				return (int)(entry.Time / entry.EndTime);
			}
			// backwards: from Time down to EndTime
			if (!entry.Loop || entry.Animation.Duration <= 0) return entry.Time <= entry.EndTime ? 1 : 0;
			return entry.Time <= entry.EndTime ? 1 + (int)((entry.EndTime - entry.Time) / entry.Animation.Duration) : 0;
		}
	}
}
