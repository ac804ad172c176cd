// Starts the slide menus that CDSlideMenuControl renders (ul.jd_menu across, ul.jd_menu_vertical down) once the
// page has loaded: each becomes a jdMenu (jquery.jdMenu.js), whose sub-lists open on hover.
jQuery(function ($) {
	$('ul.jd_menu, ul.jd_menu_vertical').jdMenu();
});
