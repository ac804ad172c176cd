/*
 * An HTTP module that reports progress on multipart uploads. On BeginRequest it reads the request
 * body itself, chunk by chunk, into one array sized by Content-Length. After each chunk it stores
 * a Progress object in application state under the "UploadID" query value. It then uses reflection
 * to put the whole body back into the worker request as preloaded content. EndRequest and Error
 * only update a Progress entry that BeginRequest has already stored, while static helpers let
 * pages read that entry and emit polling script for a progress bar.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace VelleRix.UploadFile
{
    public class HttpUploadModule : System.Web.IHttpModule
    {
        #region IHttpModule Members

        public void Dispose()
        {

        }

        /// <summary>
        /// BeginRequest has to run before the rest of the pipeline reads the body, because its loop
        /// drains the connection.
        /// </summary>
        public void Init(System.Web.HttpApplication context)
        {
            context.BeginRequest += new EventHandler(context_BeginRequest);
            context.EndRequest += new EventHandler(context_EndRequest);
            context.Error += new EventHandler(context_Error);
        }

        private void context_Error(object sender, EventArgs e)
        {
            System.Web.HttpApplication app = sender as System.Web.HttpApplication;
            // Only multipart requests that carry an UploadID and already have a stored Progress
            // are marked.
            if (app.Request.ContentType.StartsWith("multipart/form-data"))
            {
                // Get the Progress object from Application based on querystring value.
                if (String.IsNullOrEmpty(HttpContext.Current.Request.QueryString["UploadID"])) return;
                Progress progress = (sender as System.Web.HttpApplication).Application[HttpContext.Current.Request.QueryString["UploadID"]] as Progress;
                if (progress == null) return;
                // EndRequest fires after Error and checks for this state, so a failed upload stays
                // Error and is never turned into Complete.
                progress.State = UploadState.Error;
            }
        }

        private void context_EndRequest(object sender, EventArgs e)
        {
            System.Web.HttpApplication app = sender as System.Web.HttpApplication;
            if (app.Request.ContentType.StartsWith("multipart/form-data"))
            {
                if (String.IsNullOrEmpty(HttpContext.Current.Request.QueryString["UploadID"])) return;
                Progress progress = (sender as System.Web.HttpApplication).Application[HttpContext.Current.Request.QueryString["UploadID"]] as Progress;
                if (progress == null || progress.State == UploadState.Error) return;
                progress.State = UploadState.Complete;
             }
        }

        /// <summary>
        /// Copied over any preloaded data and update the byte count, 
        /// and the state to ReceivingData.
        /// </summary>
        private void context_BeginRequest(object sender, EventArgs e)
        {
            // The preloaded part of the body is copied first, and then the loop reads the rest,
            // publishing the byte count after each read.
            System.Web.HttpApplication app = sender as System.Web.HttpApplication;

            // This is the guts. The HttpWorkerRequest is a private class that base
            // on the current HttpContext is used to pull out the preloaded portion
            // of the ContentBody we need. 
            System.Web.HttpWorkerRequest workerRequest = ((IServiceProvider)HttpContext.Current).GetService(typeof(System.Web.HttpWorkerRequest)) as System.Web.HttpWorkerRequest;
            if (workerRequest == null || 
                !app.Request.ContentType.StartsWith("multipart/form-data")) return;

            byte[] buff = workerRequest.GetPreloadedEntityBody();
            // An empty preload with no entity body means there is nothing to read, so no Progress
            // is created.
            if (buff == null || (buff.Length == 0 && !workerRequest.HasEntityBody())) return;
            long readBytes = 0;
            long readLength = 0;

            long contentLength = Convert.ToInt64(workerRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentLength));
            // The declared length must cover what is already preloaded and must not exceed the
            // configured limit, because the whole body is buffered in memory.
            if (contentLength < buff.Length || contentLength > GetMaxRequestLength()) return;
            byte[] newBuff = new byte[contentLength];
            // readBytes starts as the preload size and is then the size requested by each read, so
            // buff is reused as the read buffer; with a 49152-byte preload and a length of 100000,
            // the first read reaches 98304 and the second is cut down to 1696.
            readBytes = buff.Length;
            System.Buffer.BlockCopy(buff, 0, newBuff, (int)readLength, (int)readBytes);
            readLength += buff.Length;

            // When there is no UploadID, SetProgress ignores the object, but the body is still
            // read and buffered.
            string guid = app.Context.Request.QueryString["UploadID"];

            // Create the new Progress indicator for this user based on the unique GUID.
            Progress prog = new Progress(contentLength, guid);
            prog.ReadBytes = readLength;

            prog.State = UploadState.ReceivingData;
            // The object is stored before the loop, so polling requests can see it from the first
            // chunk onwards.
            SetProgress(app.Application, prog, guid);

            // This continues to read through the HttpWorkerRequest for the content body
            // and update the current Progress information, as well as cache the data.
            while (workerRequest.IsClientConnected() && 
                !workerRequest.IsEntireEntityBodyIsPreloaded() && 
                readLength < contentLength)
            {
                if (readLength + readBytes > contentLength)
                {
                    readBytes = contentLength - readLength;
                    buff = new byte[readBytes];
                }
                // A read may return fewer bytes than asked (a network chunk); only those are copied.
                int chunk = workerRequest.ReadEntityBody(buff, (int)readBytes);
                // A read of zero or fewer bytes ends the loop early, leaving readLength below
                // contentLength.
                if (chunk <= 0) break;
                System.Buffer.BlockCopy(buff, 0, newBuff, (int)readLength, chunk);
                readLength += chunk;
                prog.ReadBytes = readLength;
                // The same object is stored again each time, under the application lock, so
                // readers get the current ReadBytes.
                SetProgress(app.Application, prog, guid);
            }

            // This step is skipped when the runtime had already preloaded the whole body, since
            // the worker request still holds it then.
            if (workerRequest.IsClientConnected() && 
                !workerRequest.IsEntireEntityBodyIsPreloaded())
            {
                // This accessing the private fields of the HttpWorkerRequest and is the
                // final step in caching all the data that has been uploaded by the client.
                // Very hacky but works!
                
                System.Reflection.BindingFlags flags =
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

                // From the WorkRequest we need to go to the base class of the ExtensionRequest to get the private fields
                // and set the cached info up.
                Type type = workerRequest.GetType();

                //Go through the base class until we hit the ExtensionRequest class.
                while (type != null && type.FullName != "System.Web.Hosting.ISAPIWorkerRequest")
                {
                    // The walk stops at the named ISAPI worker type; under other hosts type ends
                    // up null and no field is set.
                    type = type.BaseType;
                }

                if (type != null)
                {
                    // Both lengths are set to the full array length and the content is flagged as
                    // read, so the body the loop consumed is offered to the rest of the pipeline
                    // as preloaded data.
                    type.GetField("_contentAvailLength", flags).SetValue(workerRequest, newBuff.Length);
                    type.GetField("_contentTotalLength", flags).SetValue(workerRequest, newBuff.Length);
                    type.GetField("_preloadedContent", flags).SetValue(workerRequest, newBuff);
                    type.GetField("_preloadedContentRead", flags).SetValue(workerRequest, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// maxRequestLength is in kilobytes and is multiplied as a long so it cannot overflow, then
        /// capped at int.MaxValue because buffer offsets are cast to int; a setting of 4096 gives
        /// 4,194,304 bytes.
        /// </summary>
        private static long GetMaxRequestLength()
        {
            HttpRuntimeSection section = WebConfigurationManager.GetSection("system.web/httpRuntime") as HttpRuntimeSection;
            // A missing section falls back to the HttpRuntimeSection defaults.
            if (section == null) section = new HttpRuntimeSection();
            return Math.Min(section.MaxRequestLength * 1024L, int.MaxValue);
        }

        private void SetProgress(HttpApplicationState application, Progress progress, string guid)
        {
            if (application == null || progress == null || String.IsNullOrEmpty(guid)) return;
            // Lock and UnLock serialize this write with other requests that write to application
            // state.
            application.Lock();
            application[guid] = progress;
            application.UnLock();
        }

        public static Progress GetProgress(HttpApplicationState application, string guid)
        {
            // Returns null when the id is unknown or the stored value is not a Progress; the read
            // takes no lock.
            return application[guid] as Progress;
        }

        public static void RegisterComplete(System.Web.UI.Page page)
        {
            // Calls pb.UploadComplete, which exists only if the page also includes the script from
            // RegisterUploadScript; the fixed key means repeated calls register it once.
            page.RegisterStartupScript("aaa", "<script>pb.UploadComplete()</script>");
        }

        public static string RegisterUploadScript(string guid, System.Web.UI.Page page)
        {
            // The script builds a progressBar that sizes the "progress" element and fills
            // "progressInfo" with one of three message strings. LoadProgressInfo requests the
            // upload page for this guid, adding a random t value so the response is not cached.
            // Each finished response schedules the next poll 100 ms later and runs the response
            // text as script.
            return @"
 var r = '传输: {0}K 还未完成';
	var s = '您的文件已经上传完成';
	var t = '上传失败';
	function progressBar()
	{
		this.totalSize = 100;
		this.sizeCompleted = 0;
		this.percentDone = '0%';
		this.setSize = function(totalSize, size)
		{
			var oProgressInfo = document.getElementById('progressInfo');
			var oProgress = document.getElementById('progress');
			if (oProgress == null || oProgressInfo == null)
		        return;
			if (totalSize <= 0)
				return;
			this.totalSize = totalSize;
			this.sizeCompleted = size;
			if (size < 0)
				this.sizeCompleted = 0;
			else if (size > this.totalSize)
				this.sizeCompleted = this.totalSize;
			var sizeLeft = 0;
			var progressInfoText = '';
			sizeLeft = this.totalSize - this.sizeCompleted;
			this.percentDone = Math.round(size / this.totalSize * 100) + '%';
			oProgress.style.width = this.percentDone;
				
			if (sizeLeft > 0)
				progressInfoText = r.replace('{0}', sizeLeft);
			else
				progressInfoText = s;

			oProgressInfo.innerHTML = progressInfoText;
		}
		this.UploadError = function()
		{
			var oProgressInfo = document.getElementById('progressInfo');
			var oProgress = document.getElementById('progress');
			if (oProgressInfo != null)
				oProgressInfo.innerHTML = t;
			if (oProgress != null)
				oProgress.style.width = '0';
		}
		this.UploadComplete = function()
		{
			var oProgressInfo = document.getElementById('progressInfo');
			var oProgress = document.getElementById('progress');
			if (oProgressInfo != null)
				oProgressInfo.innerHTML = s;
			if (oProgress != null)
				oProgress.style.width = '100%';
		}
	 }
  	 var iTimerID = null;
  	 var interval=null;//设定一直走的值；
	 var xmlHttp = XmlHttpPool.pick();
	 var url = 'Ajax/UploadFile.aspx?UploadID='+'" + guid + @"';	
	 var pb = new progressBar();	
	 
	 
	 function LoadProgressInfo()
	 {	   
		try
		{
			xmlHttp.open('GET', url + '&t=' + Math.random(), true);
			xmlHttp.send(null);		
			xmlHttp.onreadystatechange = function()
			{
				LoadData(xmlHttp);
			}
		}
		catch(e)
		{
			alert(e)
		}
	}

	function LoadData(xmlhttp)
	{
		if (xmlhttp.readyState == 4)
		{
			iTimerID = window.setTimeout('LoadProgressInfo()', 100); 
			try{			  
				eval(xmlhttp.responseText);				
			}
			catch(e)
			{
				alert(e)
			}
		}
	}
	function ClearTimer()
	{
		if (iTimerID != null)
		{
			window.clearTimeout(iTimerID);
			iTimerID = null;
		}
	}	
	function UploadCancel()
	{
		location.href = location.href;
	}";
        }

    }
    /// <summary>
    /// Creates a class for retrieving the progress for an individual user.
    /// </summary>
    public class Progress
    {
        /// <summary>
        /// contentLength is fixed from Content-Length when the object is created; it is the total
        /// that ReadBytes is measured against.
        /// </summary>
        private long contentLength;
        private string guid;
        private DateTime startTime;
        private UploadState state;
        public Progress(long contentlength, string guid)
        {
            // state is not set here, so it starts at the enum's zero value, ReceivingData.
            this.ContentLength = contentlength;
            this.guid = guid;
            // StartTime is local time, taken when BeginRequest creates the object.
            startTime = DateTime.Now;
        }

        public long ContentLength
        {
            get
            {
                return contentLength;
            }
            set
            {
                contentLength = value;
            }
        }
        public string Guid
        {
            get
            {
                return guid;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return startTime;
            }

        }
        
        /// <summary>
        /// ReceivingData, Complete, Error
        /// </summary>
        public UploadState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
        /// <summary>
        /// Progress is ReadBytes against ContentLength, so 49152 of 100000 is about 49 percent.
        /// </summary>
        private long readBytes;
        /// <summary>
        /// Tracks how much of the content body has been read.
        /// </summary>
        public long ReadBytes
        {
            get
            {
                return readBytes;
            }
            set
            {
                readBytes = value;
            }
        }
    }

    /// <summary>
    /// ReceivingData is the first member and therefore the default value of a new Progress.
    /// </summary>
    public enum UploadState
    {
        ReceivingData,
        Complete,
        Error,
        Move,
    }

}
