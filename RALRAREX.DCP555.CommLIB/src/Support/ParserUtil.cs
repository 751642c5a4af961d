/*
 * Turns one text message from the device into a list of response objects. Parse matches a leading
 * type word and a JSON body, then hands each JSON object to ParseJObject. ParseJObject flattens
 * each object into one or more responses, choosing the response class by the type word.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace RALRAREX.DCP555.CommLIB.Support
{
    public class ParserUtil
    {
        private static Models.ResponseBase ResponseFactory(string type)
        {
            if (type.Equals("publish"))
                return new Models.PublishResponse();
            else 
                return new Models.RequestResponse();
        }

        private static List<Models.ResponseBase> ParseJObject(string type, JObject jobj)
        {
            List<Models.ResponseBase> ret = new List<Models.ResponseBase>();

            // A null or empty object yields an empty list rather than an error.
            if (jobj != null && jobj.HasValues)
            {
                JToken pathToken = jobj["path"];
                JToken valueToken = jobj["value"];
                JToken formatToken = jobj["format"];

                // When value is a non-empty object, one response is made per property, with the
                // property name appended to the parent path. For example, path "/Config" with
                // property "X" gives "/Config/X".
                if (valueToken is JObject && valueToken.HasValues)
                {
                    JObject valueObj = (JObject)valueToken;

                    foreach (JProperty q in valueObj.Properties())
                    {
                        Models.ResponseBase resp = ResponseFactory(type);
                        resp.path = string.Format("{0}/{1}", pathToken, q.Name);
                        resp.value = q.Value;
                        resp.format = "Default";
                        // A parent path of "/" would give "//X"; this replace collapses it to
                        // "/X".
                        resp.path = resp.path.Replace("//", "/");

                        if (formatToken != null)
                            resp.format = formatToken.ToString();

                        ret.Add(resp);
                    }
                }
                else
                {
                    // A scalar or array value is kept as a single response with the path taken as
                    // is.
                    Models.ResponseBase resp = ResponseFactory(type);
                    resp.path = pathToken.ToString();
                    resp.value = valueToken;
                    resp.format = "Default";

                    if (formatToken != null)
                        resp.format = formatToken.ToString();
                    
                    ret.Add(resp);
                }
            }
            return ret;
        }

        public static List<Models.ResponseBase> Parse(string msg)
        {
            List<Models.ResponseBase> ret = new List<Models.ResponseBase>();

            // The pattern is not anchored, so the type word may appear anywhere in msg. "." stops
            // at a newline, so the JSON ends at the end of that line. A message that does not
            // match yields an empty list.
            Match blulinkMatch = Regex.Match(msg, @"(?<type>publish|@get|@set|@subscribe) (?<json>.+)");
            if (blulinkMatch.Success)
            {
                // JToken.Parse throws on invalid JSON, and nothing here catches it.
                JToken Data = JToken.Parse(blulinkMatch.Groups["json"].Value);
                string type = blulinkMatch.Groups["type"].Value;

                if (Data is JArray)
                {
                    JArray DataList = (JArray)Data;
                    // Each array element must be a JSON object, or the cast throws.
                    foreach (JToken q in DataList)
                        ret.AddRange(ParseJObject(type, (JObject)q));
                }
                else if (Data is JObject)
                {
                    ret.AddRange(ParseJObject(type, (JObject)Data));
                }   
            }      
            return ret;
        }
    }
}
