/*
 * Lazily creates one shared instance and turns an ad slot index into an ad type for send: slots 0,
 * 1 and 2 all pass type 0, while slot 3 and any unlisted index send nothing.
 */
using UnityEngine;

namespace UnityEngine
{
	class AdsManage
	{
		public const int ads_index0 = 0;
		public const int ads_index1 = 1;
		public const int ads_index2 = 2;
		public const int ads_index3 = 3;
		public const int ads_type0 = 0;
		public const int ads_type1 = 1;
		
		private static AdsManage Instance = null;
		
		/// <summary>
		/// The instance is built on the first call; later calls return that same object.
		/// </summary>
		public static AdsManage getInstance()
		{
			if(Instance == null)
			{
				Instance = new AdsManage();
			}
			
			return Instance;
		}
		
		public void sendAds(int index)
		{
			switch(index)
			{
			case ads_index0:
				send (ads_type0);
				break;
			case ads_index1:
				send (ads_type0);
				break;
			case ads_index2:
				send (ads_type0);
				break;
			case ads_index3:
				break;
			}	
		}
		
		public void send(int type)
		{
		}
		
		public void success()
		{
		}
		
		public void fail()
		{
		}
	}
}
