/*
 * Holds campaign id strings in a list, which the constructor starts empty, plus the last campaign
 * id.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Models {
	[Serializable]
    public class CampaignsSave {
		public List<string> ListCampaigns { get; private set; }
        public string LastCampaignId { get; set; }

        public CampaignsSave() {
            ListCampaigns = new List<string>();
        }
	}
}
