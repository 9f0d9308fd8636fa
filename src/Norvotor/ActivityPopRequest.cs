/*
 * Carries a pop count n and optional props. A null props argument is replaced by fsData.Null.
 */
using FullSerializer;
using UnityEngine;

namespace Norvotor
{
	public class ActivityPopRequest
	{
		public int n;
		public fsData props;

		public ActivityPopRequest (int n)
		{
			this.n = n;
			this.props = fsData.Null;
		}

		public ActivityPopRequest (int n, fsData props)
		{
			this.n = n;
			this.props = props ?? fsData.Null;
		}
	}
}
