// Stands in for the dimensions plug-in for jQuery (jquery.dimensions.js), which CDSlideMenuControl includes before
// jquery.jdMenu.js. The sizes the menu's stand-in (stubs/jdMenu) reads, outerWidth and outerHeight, are jQuery's
// own, so this file defines nothing.
