<?xml version="1.0" encoding="utf-8"?>
<!-- The page of a group of frameConfig.xml: its tools, each a link that selects the tool. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:param name="ParamGroup" />
  <xsl:template match="/">
    <html>
      <body>
        <xsl:for-each select="//tool[@id=$ParamGroup]">
          <h2><xsl:value-of select="@name" /></h2>
          <p><xsl:value-of select="@description" /></p>
          <ul>
            <xsl:for-each select="tool">
              <li>
                <a href="LINK_ID{@id}" onclick="window.external.OnToolSelected('{@id}'); return false;"><xsl:value-of select="@name" /></a>
                <xsl:text> - </xsl:text><xsl:value-of select="@description" />
              </li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
