// Stand-in for the way Windows Forms on .NET Framework reads a ListViewGroup back from a resource.
// Mono's ListViewGroup, deserialized, keeps its items in a list view's main item collection, so an
// item given that group is attached to the list view before it is added (and one with an icon then
// throws). Form1.resx therefore stores each group as this class, which deserializes to a new
// ListViewGroup with the stored header and name.
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace StartupUnblocker
{
	[Serializable]
	class ListViewGroupResource : IObjectReference
	{
		private string header;
		private string name;

		public object GetRealObject(StreamingContext context)
		{
			ListViewGroup group = new ListViewGroup(header);
			group.Name = name;
			return group;
		}
	}
}
