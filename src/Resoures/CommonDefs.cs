/*
 * Builds fixed HTML fragments as static read-only properties that are rebuilt on each get: an
 * image tag, the head and opening body of a search results page, a block of script variables with
 * fixed values, and a count line. The search page and the count line take their text from
 * ModuleResoures.GetAppResourceString, so reading either one throws when a named resource is
 * missing or empty.
 */
using System;
    using Resoures;

namespace Resoures
{
   [Serializable]
   public class CommonDefs
   {
       /// ---------------- External link to this site ----------- 
       public static string ImgTagExternal
       {
           get
           {
               return "<img class=\"externImage\" src=\"./" + "Files" +
               "/" + "external.gif" + "\" alt=\"" + "external.gif" + "\" />";
           }
       }

       public static string HttpSearchPage
       {
           get
           {
               // The returned text ends after the h2 heading with body and html still open, so
               // text appended to it lands inside the body.
               return "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + Environment.NewLine +
                     "<html xmlns=\"http://www.w3.org/1999/xhtml\">" +
                     "<head><title>" + ModuleResoures.GetAppResourceString("HttpSearchTitle") +
                     "</title><style type=\"text/css\">body{font-family:Arial,Helvetica,sans-serif;font-size:75%;font-style:normal;}table{border-width:0}td{padding-top:1px;padding-bottom:1px}</style>" +
                     "<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\" />" +
                     "</head>\r\n<body><h2 style=\"color: #3f529c\">" + ModuleResoures.GetAppResourceString("HttpSearchTitle") + "</h2>";
           }
       }


       public static string HttpScrptReplWebtrendsCom
       {
           get
           {
               return "<script type=\"text/javascript\">" + Environment.NewLine +
               "//<![CDATA[" + Environment.NewLine +
 " var wt_nvr_ru = 'WT_NVR_RU';" + Environment.NewLine +
 " var gFpc = 'WT_FPC';" + Environment.NewLine +
 " var detectedLocale = 'ru-ru';" + Environment.NewLine +
 " var gTrackEvents = '0';" + Environment.NewLine +
"/*]]>*/" + Environment.NewLine +
"</script>";
           }
       }

       public static string HttpSearchPageCountFotmat
       {
           get
           {
               // Used as a String.Format pattern: String.Format(HttpSearchPageCountFotmat, 12)
               // puts 12 in the strong element between the two resource strings.
               return "\r\n<div>" + ModuleResoures.GetAppResourceString("HttpSearchPageCount1")
                                        + " <strong>{0}</strong> " + ModuleResoures.GetAppResourceString("HttpSearchPageCount2")
                                        + "</div>";
           }
       }
   }
}
