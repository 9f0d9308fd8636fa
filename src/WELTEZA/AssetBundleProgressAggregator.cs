/*
 * Combines the progress of several bundles into one average, reported through a single callback.
 */
using System;

namespace WELTEZA
{

	public class AssetBundleProgressAggregator
	{
		private float _totalProgress = 0;
		private readonly float[] _progressArray;
		private readonly Action<float> _callback;

		public AssetBundleProgressAggregator (int size, Action<float> callback)
		{
			_progressArray = new float[size];
			_callback = callback;
		}

		public float Aggregate (int index, float progress)
		{
			var deltaProgress = progress - _progressArray [index];

			// Only increases count: with size 3, moving slot 0 to 0.6 adds 0.2, while a later 0.3
			// there leaves the total at 0.2 but still fires the callback.
			if (deltaProgress > 0)
			{
				_progressArray [index] = progress;
				_totalProgress += deltaProgress / _progressArray.Length;
			}

			_callback (_totalProgress);
			return _totalProgress;
		}

		public Action<float> this [int i]
		{
			get
			{
				return (progress) =>
				{
					Aggregate(i, progress);
				};
			}
		}
	}
}
