/*
 * JSON shapes for an app-update response: a Result list of entries whose snake_case fields are
 * mapped by JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CALLENEX.DataLib.Models
{
    public class AppUpdateResult
    {
        [JsonProperty("error")]
        public int ErrorCode { get; set; }
        [JsonProperty("device_name")]
        public string DeviceName { get; set; }
        [JsonProperty("device_version")]
        public string DeviceVersion { get; set; }
        [JsonProperty("msg")]
        public string Message { get; set; }
        /// <summary>
        /// The flag arrives as a string, not a bool, so callers compare its text.
        /// </summary>
        [JsonProperty("is_mandatory")]
        public string IsMandatory { get; set; }
    }

    public class AppUpdateResponse
    {
        public List<AppUpdateResult> Result { get; set; } 
    }

}
