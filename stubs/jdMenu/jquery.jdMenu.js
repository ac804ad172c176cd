// Stands in for the jdMenu plug-in for jQuery (jquery.jdMenu.js), which CDSlideMenuControl includes and
// SlideMenuReady.js starts: $(list).jdMenu() makes a nested list a menu whose sub-lists are hidden, each opening
// beside its item (below it in a top row of class jd_menu, to its right otherwise) while the pointer is over the
// item and closing when it leaves. Written from the site's callers; it needs jQuery alone.
(function ($) {
	$.fn.jdMenu = function () {
		return this.each(function () {
			var menu = this, across = $(menu).hasClass('jd_menu');
			$(menu).find('li').css('position', 'relative').children('ul').css({ position: 'absolute', margin: 0 }).hide();
			$(menu).find('li').hover(function () {
				var item = $(this), below = across && item.parent()[0] == menu;
				item.children('ul').css(below ? { left: 0, top: item.outerHeight() } : { left: item.outerWidth(), top: 0 }).show();
			}, function () {
				$(this).children('ul').hide();
			});
		});
	};
})(jQuery);
