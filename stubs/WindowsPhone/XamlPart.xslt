<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the phone SDK's XAML build step: turns a XAML file's x:Class and x:Names into the generated
     half of its partial class, which loads the XAML at run time and then looks up each named element. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text" />
  <xsl:param name="uri" />

  <xsl:template match="/*">
    <xsl:variable name="name">
      <xsl:call-template name="after-last-dot">
        <xsl:with-param name="text" select="@x:Class" />
      </xsl:call-template>
    </xsl:variable>// Generated from <xsl:value-of select="$uri" /> at build time.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace <xsl:value-of select="substring(@x:Class, 1, string-length(@x:Class) - string-length($name) - 1)" />
{
    public partial class <xsl:value-of select="$name" />
    {
<xsl:for-each select="//*[@x:Name]">        internal <xsl:apply-templates select="." mode="type" /><xsl:value-of select="concat(' ', @x:Name)" />;
</xsl:for-each>
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new System.Uri("<xsl:value-of select="$uri" />", System.UriKind.Relative));
<xsl:for-each select="//*[@x:Name]">            this.<xsl:value-of select="@x:Name" /> = (<xsl:apply-templates select="." mode="type" />)this.FindName("<xsl:value-of select="@x:Name" />");
</xsl:for-each>        }
    }
}
</xsl:template>

  <!-- A clr-namespace element names its namespace; the others come from the usings above. -->
  <xsl:template match="*" mode="type">
    <xsl:if test="starts-with(namespace-uri(), 'clr-namespace:')">global::<xsl:value-of select="substring-before(concat(substring-after(namespace-uri(), 'clr-namespace:'), ';'), ';')" />.</xsl:if>
    <xsl:value-of select="local-name()" />
  </xsl:template>

  <xsl:template name="after-last-dot">
    <xsl:param name="text" />
    <xsl:choose>
      <xsl:when test="contains($text, '.')">
        <xsl:call-template name="after-last-dot">
          <xsl:with-param name="text" select="substring-after($text, '.')" />
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$text" />
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
