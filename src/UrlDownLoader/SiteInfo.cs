/*
 * Holds a site's URL and language as a data contract, serialized under the names "url" and "lang".
 * The F# optional-argument constructor turns an absent value (None, which is null) into an empty
 * string. The parameterless constructor passes null for both, so both fields start as "".
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace UrlDownLoader
{
    [System.SerializableAttribute()]
    [DataContractAttribute(Name = "SiteInfo", Namespace = "http://schemas.datacontract.org/2004/07/UrlDownLoader")]
    public class SiteInfo
    {
        internal string m_url;
        internal string m_lang;

        public SiteInfo([Microsoft.FSharp.Core.OptionalArgument] Microsoft.FSharp.Core.FSharpOption<string> url,
        [Microsoft.FSharp.Core.OptionalArgument] Microsoft.FSharp.Core.FSharpOption<string> lang)
        {
            m_url = Microsoft.FSharp.Core.Operators.DefaultArg(url, "");
            m_lang = Microsoft.FSharp.Core.Operators.DefaultArg(lang, "");
        }

        public SiteInfo() : this(null, null)
        {
        }

        [DataMember(Name="url")]
        public string url
        {
            get { return m_url; }
            set { m_url = value; }
        }
        [DataMember(Name = "lang")]
        public string lang
        {
            get { return m_lang; }
            set { m_lang = value; }
        }
    }

}
