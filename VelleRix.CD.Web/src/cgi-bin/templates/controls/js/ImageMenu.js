// Menu scripts of the navigation controls: image swapping for the image menu (CDNavigationControl),
// pop-up layers for the horizontal pop-up menu and the hover fix for the vertical one (CDPopmenuControl).

// Loads the hover images before they are first shown.
function MM_preloadImages() {
	var d = document;
	if (!d.MM_p) d.MM_p = [];
	for (var i = 0; i < arguments.length; i++) {
		var img = new Image();
		img.src = arguments[i];
		d.MM_p.push(img);
	}
}

// Shows the image src in the img named name; (name, '', src, 1, ...) as the menus call it.
function MM_swapImage() {
	var a = arguments;
	document.MM_sr = [];
	for (var i = 0; i + 2 < a.length; i += 3) {
		var img = document.getElementsByName(a[i])[0];
		if (img) {
			if (!img.oSrc) img.oSrc = img.src;
			img.src = a[i + 2];
			document.MM_sr.push(img);
		}
	}
}

// Puts back the images MM_swapImage changed.
function MM_swapImgRestore() {
	var sr = document.MM_sr || [];
	for (var i = 0; i < sr.length; i++)
		sr[i].src = sr[i].oSrc;
}

// Shows or hides layers by id: (id, '', 'show'|'hide', ...).
function MM_showHideLayers() {
	var a = arguments;
	for (var i = 0; i + 2 < a.length; i += 3) {
		var el = document.getElementById(a[i]);
		if (el) el.style.visibility = a[i + 2] == 'hide' ? 'hidden' : 'visible';
	}
}

// Opens a vertical menu's sub-lists on hover: each li of the ul with the given id shows its own ul.
function menuFix(id) {
	var menu = document.getElementById(id);
	if (!menu) return;
	var items = menu.getElementsByTagName('li');
	for (var i = 0; i < items.length; i++) {
		var sub = items[i].getElementsByTagName('ul')[0];
		if (!sub) continue;
		sub.style.display = 'none';
		items[i].onmouseover = function () { this.getElementsByTagName('ul')[0].style.display = 'block'; };
		items[i].onmouseout = function () { this.getElementsByTagName('ul')[0].style.display = 'none'; };
	}
}
