/*
 * Wraps a predicate as an achievement check; each read of Met reruns the predicate.
 */
namespace PelroNia.Rockcrash.Proto.Social
{
	using System;

	public class DelegateAchievementCheck : IAchievementCheck
	{
		private Func<bool> met;

		public int Id { get; }

		public bool Met => met.Invoke();

		public DelegateAchievementCheck(int id, Func<bool> met)
		{
			Id = id;
			this.met = met;
		}
	}
}
