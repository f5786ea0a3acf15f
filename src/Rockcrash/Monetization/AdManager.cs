namespace PelroNia.Rockcrash.Monetization
{
	using static Common.Integration.UnityInterop;
	using Common.Timeline;

	public static class AdManager
	{
		public enum TransitionType
		{
			StartLevel
		}

		public class ShowAdvertElement : TimelineElement
		{
			private readonly AdType adType;
			private bool adFinished = false;

			public ShowAdvertElement(AdType adType)
			{
				this.adType = adType;
			}

			/// <summary>
			/// Stays Running until the bridge invokes the finish callback; if the callback never
			/// fires, the timeline never advances.
			/// </summary>
			public override TimelineElementState Start()
			{
				Bridge.ShowAdvert(adType, 
					() => adFinished = true);

				return TimelineElementState.Running;
			}

			public override TimelineElementState Update()
			{
				return adFinished 
					? TimelineElementState.Finished 
					: TimelineElementState.Running;
			}
		}

		private const int LongAdFrequency = 3;
		private static int AdCallsThisSession = 0;

		public static bool AdsDisabled { get; set; }

		public static IAdStrategy AdStrategy { get; set; } = new TimedAdStrategy();

		/// <summary>
		/// When no advert is due, an empty element is returned so callers can always chain the
		/// result into a timeline.
		/// </summary>
		public static ITimelineElement DisplayAd(TransitionType transitionType)
		{
			if (AdsDisabled || !AdStrategy.ShouldDisplayAdvertNow())
				return new TimelineElement();
			
			// Counted only for adverts actually shown, so every third one is Long; for
			// example, calls 3 and 6 are Long and the others are Short.
			AdCallsThisSession++;

			var adType = AdCallsThisSession % LongAdFrequency == 0
				? AdType.Long
				: AdType.Short;

			return new ShowAdvertElement(adType);
		}
	}
}
