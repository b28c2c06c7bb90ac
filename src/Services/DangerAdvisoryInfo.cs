/*
 * Holds the text of one advisory entry, identified by FeatureKey. Every text field comes as an ID
 * and an EN variant.
 */
namespace VelreNia.Services
{
    public class DangerAdvisoryInfo
    {
        /// <summary>
        /// All properties default to empty strings, never null, until set.
        /// </summary>
        public string FeatureKey { get; set; } = "";
        public string FeatureTitleID { get; set; } = "";
        public string FeatureTitleEN { get; set; } = "";
        public string CategoryID { get; set; } = "";
        public string CategoryEN { get; set; } = "";
        public string DescriptionID { get; set; } = "";
        public string DescriptionEN { get; set; } = "";
        public string RisksID { get; set; } = "";
        public string RisksEN { get; set; } = "";
        public string RecommendationID { get; set; } = "";
        public string RecommendationEN { get; set; } = "";
    }
}
