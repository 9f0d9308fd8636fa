/*
 * Names an activity to spawn, with an optional preset prefab and props. Null props are replaced by
 * fsData.Null.
 */
using FullSerializer;
using UnityEngine;

namespace Norvotor
{
	public class ActivityRequest
	{
		public string name;
		public GameObject prefab;
		public fsData props;

		public ActivityRequest (string name)
		{
			this.name = name;
			this.props = fsData.Null;
		}

		public ActivityRequest (string name, fsData props)
		{
			this.name = name;
			this.props = props ?? fsData.Null;
		}
	}
}
