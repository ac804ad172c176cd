// Hands the upload-progress script (HttpUploadModule.RegisterUploadScript) its XMLHttpRequest.
var XmlHttpPool = {
	pick: function () {
		return new XMLHttpRequest();
	}
};
