// Stands in for the bgiframe plug-in for jQuery (jquery.bgiframe.js), which CDSlideMenuControl includes before
// jquery.jdMenu.js. The menu's stand-in (stubs/jdMenu) calls nothing of it, so this file defines nothing.
